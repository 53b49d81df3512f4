/*
 * Ends a yes/no/cancel prompt about unsaved configuration changes: each button's mouse-up routes a
 * result to GetMessageBoxResult. That method acts on the shared ConfigWindow instance, then hides
 * the dialog grid in the navigation window and re-enables all windows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SampleBrowser.UserControls
{
    /// &lt;summary>
    /// Interaction logic for MessageDialogueBox.xaml
    /// &lt;/summary>
    public partial class MessageDialogueBox : UserControl
    {
        public MessageDialogueBox()
        {
            InitializeComponent();
        }

        void dialogueBoxYesButton_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetMessageBoxResult(MessageBoxResult.Yes);
        }

        void dialogueBoxNoButton_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetMessageBoxResult(MessageBoxResult.No);
        }

        void dialogueBoxCancelButton_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetMessageBoxResult(MessageBoxResult.Cancel);
        }

        /// <summary>
        /// Yes saves the settings and No drops the pending change by switching views and clearing
        /// the changed flag. Cancel runs neither branch, but the dialog still closes below.
        /// </summary>
        void GetMessageBoxResult(MessageBoxResult messageBoxResult)
        {
            switch (messageBoxResult)
            {
                case MessageBoxResult.Yes:
                    {
                        ConfigWindow._configWindow.SaveSettingsBtn_ClickHelper();
                        break;
                    }
                case MessageBoxResult.No:
                    {
                        ConfigWindow._configWindow.SwitchImgBtnClick();
                        ConfigWindow._configWindow._hasConfigChanged = false;
                        break;
                    }
            }
            // Runs for every result, so the windows disabled while the prompt was shown become
            // usable again.
            NavigateWindow._naviWindow.DialogueBoxGrid.Visibility = System.Windows.Visibility.Collapsed;
            NavigateWindow.SetAllWindowsEnable(true);
        }
    }
}
