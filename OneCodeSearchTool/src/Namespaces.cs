// Namespaces that files import and that hold nothing of their own.
namespace SampleBrowser.Utilities { }
namespace SampleBrowser.TracingService { }
