// Stand-in for Visual Studio's service identities and interfaces (host API) that the code names.
using System.ComponentModel.Composition.Primitives;

namespace Microsoft.Internal.VisualStudio.Shell.Interop
{
    public interface SVsDialogService
    {
    }

    public interface IVsDialogService2
    {
    }
}

namespace Microsoft.VisualStudio.ComponentModelHost
{
    public interface SComponentModel
    {
    }

    public interface IComponentModel
    {
        ComposablePartCatalog DefaultCatalog { get; }
    }
}

namespace Microsoft.VisualStudio.Shell.Interop
{
    public interface SVsShell
    {
    }

    public interface SDTE
    {
    }

    public interface IVsShell
    {
        int LoadPackage(ref System.Guid guidPackage, out IVsPackage ppPackage);
    }

    public interface IVsPackage
    {
        /// <summary>
        /// This stub takes System.IServiceProvider, while the real IVsPackage.SetSite takes the OLE
        /// IServiceProvider.
        /// </summary>
        int SetSite(System.IServiceProvider site);
    }

    public interface IVsWindowFrame
    {
        int Show();
    }
}
