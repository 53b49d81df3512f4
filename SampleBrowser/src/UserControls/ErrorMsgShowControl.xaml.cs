/*
 * Code-behind for a closable error panel: releasing the left mouse button on its close border
 * hides the shared error box, clears its texts and turns all windows back on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SampleBrowser.UserControls
{
    /// <summary>
    /// Interaction logic for ErrorMsgShowControl.xaml
    /// </summary>
    public partial class ErrorMsgShowControl : UserControl
    {
        public ErrorMsgShowControl()
        {
            this.InitializeComponent();
        }

        private void errorMsgCloseBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NavigateWindow.ShowErrorMsgBox(false, string.Empty, string.Empty);

            NavigateWindow.SetAllWindowsEnable(true);
        }
    }
}
