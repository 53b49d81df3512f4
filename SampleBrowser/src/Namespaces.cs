// Namespaces that files import and that hold nothing of their own.
namespace SampleBrowser.Common.Proxies { }
namespace SampleBrowser.DataAccess.Helper { }
namespace SampleBrowser.DataAccess.Logger { }
namespace SampleBrowser.DataAccess.Gallaries.Models { }
namespace SampleBrowser.Entities { }
namespace SampleBrowser.Libraries { }
namespace SampleBrowser.Helps { }
namespace SampleBrowserTool { }
