/*
 * Gives the options dialog a page for choosing how web requests reach the network: no proxy, the
 * system's proxy, or a custom one with server, port, type and credentials. Initialize copies the
 * stored settings into the controls and SaveSettings writes them back and saves, so Initialize has
 * to run first. The five custom fields are enabled only while the custom choice is checked.
 * CGWebClient reads the same settings to pick its proxy.
 */
using System;
using System.Windows.Forms;
using SampleBrowser.Properties;

namespace Microsoft.OneCodeSearchTool
{
    /// <summary>
    /// Options page "Network": no proxy, the system's proxy, or a custom one, stored in the
    /// library's settings as its settings page stores them (ProxyMode 0, 1, 2).
    /// </summary>
    internal class UserControlNetwork : UserControl
    {
        /// <summary>
        /// The combo's indexes match this array, and the chosen entry is stored as this exact text
        /// in ProxyType. CGWebClient uses that text as the scheme of the proxy's address.
        /// </summary>
        private static readonly string[] proxyTypes = { "Http", "Socks5", "Ftp" };

        internal RadioButton radioBtnNo = new RadioButton() { AutoSize = true };
        internal RadioButton radioBtnIE = new RadioButton() { AutoSize = true };
        internal RadioButton radioCustom = new RadioButton() { AutoSize = true };
        internal TextBox serverTextBox = new TextBox() { Width = 200 };
        internal TextBox portTextBox = new TextBox() { Width = 80 };
        internal ComboBox proxyTypeComboBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
        internal TextBox userNameTextBox = new TextBox() { Width = 200 };
        internal TextBox passwordTextBox = new TextBox() { Width = 200, UseSystemPasswordChar = true };

        public UserControlNetwork()
        {
            radioBtnNo.Text = Resources.Network_NotUseProxy;
            radioBtnIE.Text = Resources.Network_UseIEProxy;
            radioCustom.Text = Resources.Network_CustomProxy;
            // The custom fields follow the custom choice whenever the user switches between the
            // three options.
            radioCustom.CheckedChanged += (sender, e) => SetCustomProxyEnable(radioCustom.Checked);
            proxyTypeComboBox.Items.AddRange(proxyTypes);
            FlowLayoutPanel panel = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.Add(new Label() { Text = Resources.Network_NetworkSettings, AutoSize = true });
            panel.Controls.Add(radioBtnNo);
            panel.Controls.Add(radioBtnIE);
            panel.Controls.Add(new Label() { Text = Resources.Network_ConfigProxy, AutoSize = true });
            panel.Controls.Add(radioCustom);
            panel.Controls.Add(new Label() { Text = Resources.Network_Server, AutoSize = true });
            panel.Controls.Add(serverTextBox);
            panel.Controls.Add(new Label() { Text = Resources.Network_Port, AutoSize = true });
            panel.Controls.Add(portTextBox);
            panel.Controls.Add(new Label() { Text = Resources.Network_Type, AutoSize = true });
            panel.Controls.Add(proxyTypeComboBox);
            panel.Controls.Add(new Label() { Text = Resources.Network_Username, AutoSize = true });
            panel.Controls.Add(userNameTextBox);
            panel.Controls.Add(new Label() { Text = Resources.Network_Password, AutoSize = true });
            panel.Controls.Add(passwordTextBox);
            Controls.Add(panel);
        }

        /// <summary>
        /// Shows the stored mode and custom proxy; an empty port shows 80 and an empty type Http.
        /// </summary>
        public void Initialize()
        {
            // Any stored mode other than 1 or 2 shows "no proxy". For example, a stored mode of 5
            // checks radioBtnNo.
            radioBtnIE.Checked = Settings.Default.ProxyMode == 1;
            radioCustom.Checked = Settings.Default.ProxyMode == 2;
            radioBtnNo.Checked = !radioBtnIE.Checked && !radioCustom.Checked;
            serverTextBox.Text = Settings.Default.ProxyServer;
            portTextBox.Text = string.IsNullOrEmpty(Settings.Default.ProxyPort) ? "80" : Settings.Default.ProxyPort;
            // An unknown or missing type gives IndexOf -1, and Math.Max turns that into 0, which
            // is Http. A stored "Ftp" selects index 2.
            proxyTypeComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(proxyTypes, Settings.Default.ProxyType));
            userNameTextBox.Text = Settings.Default.ProxyUserName;
            passwordTextBox.Text = Settings.Default.ProxyPassword;
            // Called directly because setting Checked to the value it already has raises no
            // CheckedChanged, so the fields would otherwise keep their designer state.
            SetCustomProxyEnable(radioCustom.Checked);
        }

        /// <summary>
        /// Stores the mode, and the custom proxy when it is chosen.
        /// </summary>
        public void SaveSettings()
        {
            // Custom takes precedence, then the system proxy. If neither is checked the mode is 0.
            Settings.Default.ProxyMode = radioCustom.Checked ? 2 : (radioBtnIE.Checked ? 1 : 0);
            // When custom is not chosen, the stored custom values are left as they were, so
            // choosing custom later shows them again.
            if (radioCustom.Checked)
            {
                Settings.Default.ProxyServer = serverTextBox.Text.Trim();
                Settings.Default.ProxyPort = portTextBox.Text.Trim();
                Settings.Default.ProxyType = proxyTypes[proxyTypeComboBox.SelectedIndex];
                Settings.Default.ProxyUserName = userNameTextBox.Text.Trim();
                // The password is not trimmed, so leading or trailing spaces stay part of it.
                Settings.Default.ProxyPassword = passwordTextBox.Text;
            }
            Settings.Default.Save();
        }

        private void SetCustomProxyEnable(bool enable)
        {
            serverTextBox.Enabled = portTextBox.Enabled = proxyTypeComboBox.Enabled = userNameTextBox.Enabled = passwordTextBox.Enabled = enable;
        }
    }
}
