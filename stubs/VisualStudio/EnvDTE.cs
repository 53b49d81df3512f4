// Stand-in for the Visual Studio automation model (host API): the members the package reads, and
// a plain DTE whose values the host sets.
using System.Collections.Generic;

namespace EnvDTE
{
    public interface DTE
    {
        string RegistryRoot { get; }

        string FullName { get; }

        Document ActiveDocument { get; }

        Properties get_Properties(string Category, string Page);
    }

    public interface Properties
    {
        Property Item(object index);
    }

    public interface Property
    {
        object Value { get; }
    }

    public interface Document
    {
        string FullName { get; }

        object Selection { get; }
    }

    public interface TextSelection
    {
        string Text { get; }
    }

    /// <summary>
    /// The host's DTE: its registry root, devenv path, language (an LCID) and active document.
    /// </summary>
    public class HostDTE : EnvDTE80.DTE2
    {
        public string RegistryRoot { get; set; }

        public string FullName { get; set; }

        public int Language { get; set; }

        public Document ActiveDocument { get; set; }

        public Properties get_Properties(string Category, string Page)
        {
            return new HostProperties(new Dictionary<string, object>() { { "Language", this.Language } });
        }

        private class HostProperties : Properties
        {
            private readonly Dictionary<string, object> values;

            public HostProperties(Dictionary<string, object> values)
            {
                this.values = values;
            }

            public Property Item(object index)
            {
                return new HostProperty() { Value = this.values[(string)index] };
            }
        }

        private class HostProperty : Property
        {
            public object Value { get; set; }
        }
    }

    /// <summary>
    /// An open text document and its selected text.
    /// </summary>
    public class HostDocument : Document, TextSelection
    {
        public string FullName { get; set; }

        public string Text { get; set; }

        public object Selection
        {
            get { return this; }
        }
    }
}

namespace EnvDTE80
{
    public interface DTE2 : EnvDTE.DTE
    {
    }
}
