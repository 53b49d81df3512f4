// Stand-in for the Visual Studio shell's package class (host API): the global services that the
// host sets, which its extension manager answers by default.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.ExtensionManager;

namespace Microsoft.VisualStudio.Shell
{
    public abstract class Package
    {
        /// <summary>
        /// The host's global services by service type.
        /// </summary>
        public static readonly Dictionary<Type, object> GlobalServices = new Dictionary<Type, object>()
        {
            { typeof(SVsExtensionManager), new VsExtensionManager(Path.Combine(Path.GetTempPath(), "VisualStudioStub", "Extensions")) }
        };

        public static object GetGlobalService(Type serviceType)
        {
            object service;
            lock (GlobalServices)
            {
                return GlobalServices.TryGetValue(serviceType, out service) ? service : null;
            }
        }
    }
}
