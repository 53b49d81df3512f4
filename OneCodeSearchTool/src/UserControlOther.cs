/*
 * An options page with one spin box for the history size, read from Settings.Default by Initialize
 * and written back and saved by SaveSettings.
 */
using System.Windows.Forms;
using SampleBrowser.Properties;

namespace Microsoft.OneCodeSearchTool
{
    /// <summary>
    /// Options page "History": how many searches the history keeps.
    /// </summary>
    internal class UserControlOther : UserControl
    {
        /// <summary>
        /// The range matches int, so the cast in SaveSettings cannot overflow.
        /// </summary>
        internal NumericUpDown historyItemCount = new NumericUpDown() { Minimum = 0, Maximum = int.MaxValue };

        public UserControlOther()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.Add(new Label() { Text = Resources.Other_OtherSettings, AutoSize = true });
            panel.Controls.Add(new Label() { Text = Resources.Other_HistoryNum, AutoSize = true });
            panel.Controls.Add(historyItemCount);
            Controls.Add(panel);
        }

        public void Initialize()
        {
            // A negative stored value would be outside Minimum and makes this setter throw.
            historyItemCount.Value = Settings.Default.historySize;
        }

        public void SaveSettings()
        {
            Settings.Default.historySize = (int)historyItemCount.Value;
            Settings.Default.Save();
        }
    }
}
