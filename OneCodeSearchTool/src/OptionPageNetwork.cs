/*
 * Supplies the network options page through a settings control. Reloading re-runs the control's
 * Initialize, and applying calls its SaveSettings.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.OneCodeSearchTool
{
    public class OptionPageNetwork : DialogPage
    {
        UserControlNetwork page;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override IWin32Window Window
        {
            get
            {
                // Every read of Window creates and initializes a fresh control and overwrites
                // page, so later reload and apply calls reach only that newest control.
                page = new UserControlNetwork();
                page.Initialize();
                return page;
            }
        }

        public override void LoadSettingsFromStorage()
        {
            if (page != null) page.Initialize();
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            // Skipped while page is still null, which holds until Window is first read.
            if (page != null)
                page.SaveSettings();
        }
    }
}
