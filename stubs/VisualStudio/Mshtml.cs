// Stand-in for the MSHTML document types (host API) that the readme browser's script fix names.
// A document is only ever offered by a web browser control, which the stand-in host never has.
using System.Collections;

namespace mshtml
{
    public interface IHTMLDOMNode
    {
    }

    public interface IHTMLElement
    {
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public interface IHTMLScriptElement
    {
        string type { get; set; }

        string text { get; set; }
    }

    public interface HTMLDocument
    {
    }

    public interface DispHTMLDocument
    {
        IHTMLElement createElement(string eTag);
    }

    public interface HTMLHeadElement
    {
    }

    public interface DispHTMLHeadElement
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public abstract class HTMLDocumentClass : HTMLDocument, DispHTMLDocument
    {
        public abstract IHTMLElement createElement(string eTag);

        public abstract IHTMLElementCollection getElementsByTagName(string v);
    }
}
