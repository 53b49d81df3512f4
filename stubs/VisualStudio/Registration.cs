// Stand-in for the Visual Studio package registration attributes (host API): they only carry
// what the package declares.
using System;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// These stubs derive from plain Attribute, so, unlike the real registration attributes, they
    /// write nothing to the registry when a package is registered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideMenuResource : Attribute
    {
        public ProvideMenuResource(string resourceID, int version)
        {
            this.ResourceID = resourceID;
            this.Version = version;
        }

        public string ResourceID { get; private set; }

        public int Version { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistration : Attribute
    {
        public bool UseManagedResourcesOnly { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstalledProductRegistration : Attribute
    {
        public InstalledProductRegistration(string productName, string productDetails, string productId)
        {
            this.ProductName = productName;
            this.ProductDetails = productDetails;
            this.ProductId = productId;
        }

        public string ProductName { get; private set; }

        public string ProductDetails { get; private set; }

        public string ProductId { get; private set; }

        public int IconResourceID { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideOptionPage : Attribute
    {
        /// <summary>
        /// The stub drops both resource ids and supportsAutomation, while the real attribute keeps
        /// them, for example as SupportsAutomation.
        /// </summary>
        public ProvideOptionPage(Type pageType, string categoryName, string pageName, short categoryResourceID, short pageNameResourceID, bool supportsAutomation)
        {
            this.PageType = pageType;
            this.CategoryName = categoryName;
            this.PageName = pageName;
        }

        public Type PageType { get; private set; }

        public string CategoryName { get; private set; }

        public string PageName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideAutoLoad : Attribute
    {
        public ProvideAutoLoad(string cmdUiContextGuid)
        {
            this.LoadGuid = new Guid(cmdUiContextGuid);
        }

        public Guid LoadGuid { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideToolWindow : Attribute
    {
        public ProvideToolWindow(Type toolType)
        {
            this.ToolType = toolType;
        }

        public Type ToolType { get; private set; }

        public int Height { get; set; }

        public int Width { get; set; }

        public int PositionX { get; set; }

        public int PositionY { get; set; }

        public bool Transient { get; set; }

        public VsDockStyle Style { get; set; }

        public ToolWindowOrientation Orientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideService : Attribute
    {
        public ProvideService(object serviceType)
        {
            this.Service = serviceType;
        }

        public object Service { get; private set; }
    }

    public enum VsDockStyle
    {
        none = 0,
        MDI = 1,
        Float = 2,
        Linked = 3,
        Tabbed = 4,
        AlwaysFloat = 5
    }

    public enum ToolWindowOrientation
    {
        none = 0,
        Top = 1,
        Left = 2,
        Right = 3,
        Bottom = 4
    }
}
