/*
 * Serves other components as a global service, which the package's service callback creates.
 * Searches are forwarded to the package, which shows the tool window.
 */
using System;
using System.Collections.Generic;
using OneCodeGlobalServices;

namespace Microsoft.OneCodeSearchTool
{
    public class OneCodeService : OneCodeGlobalServices.ICSGlobalService ,OneCodeGlobalServices.SCSGlobalService
    {
        private IServiceProvider serviceProvider = null;

        public OneCodeService(IServiceProvider sp)
        {
            serviceProvider = sp;
        }


        #region ICSGlobalService Members

        public List<string> GetResultsList(string searchText)
        {
            return null;
        }

        public void ShowToolWindowAndSearch(string searchText)
        {
            // Uses the static instance that the package constructor sets; it is null before that
            // constructor runs.
            OneCodeSearchToolPackage._oneCodeSearchToolPackage.ShowToolWindowAndSearch(searchText);
        }

        #endregion
    }
}
