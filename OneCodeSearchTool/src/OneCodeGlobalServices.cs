using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OneCodeGlobalServices
{
    /// <summary>
    /// What the package's global service offers other packages.
    /// </summary>
    [Guid("6b1c2f0e-4a8d-4c1e-9a57-3d2f8e41b7c5")]
    [ComVisible(true)]
    public interface ICSGlobalService
    {
        List<string> GetResultsList(string searchText);

        void ShowToolWindowAndSearch(string searchText);
    }

    /// <summary>
    /// The identity under which other packages ask for the service.
    /// </summary>
    [Guid("0f2d6a3b-7c41-4e59-8b2a-c6e5d9f1a384")]
    public interface SCSGlobalService
    {
    }
}
