using System;
using System.Windows.Forms;
using SampleBrowser.Properties;

namespace Microsoft.OneCodeSearchTool
{
    /// <summary>
    /// Options page "General": the interface language and the local repository folder, stored in
    /// the library's settings as its settings page stores them.
    /// </summary>
    internal class UserControlGeneral : UserControl
    {
        /// <summary>
        /// The cultures the library's settings page offers, in its order; index 0 is English.
        /// </summary>
        private static readonly string[] cultures = { "en-US", "zh-CN", "zh-TW", "ja-JP", "tr-TR", "pl-PL", "pt-BR", "ru-RU", "fr-FR", "it-IT", "ko-KR", "cs-CZ", "de-DE", "es-ES" };
        private static readonly string[] languageNames = { "English", "简体中文", "繁體中文", "日本語", "Türkçe", "Polski", "Português (Brasil)", "Русский", "Français", "Italiano", "한국어", "Čeština", "Deutsch", "Español" };

        internal ComboBox comboBoxLanguage = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        internal TextBox txtDownloadLocation = new TextBox() { Width = 300 };
        internal Button btnChooseFolder = new Button() { AutoSize = true };
        private int shownLanguageIndex;

        public UserControlGeneral()
        {
            comboBoxLanguage.Items.AddRange(languageNames);
            btnChooseFolder.Text = Resources.General_ChooseFolder;
            btnChooseFolder.Click += btnChooseFolder_Click;
            FlowLayoutPanel panel = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.Add(new Label() { Text = Resources.General_LanguageSettings, AutoSize = true });
            panel.Controls.Add(new Label() { Text = Resources.General_Language, AutoSize = true });
            panel.Controls.Add(comboBoxLanguage);
            panel.Controls.Add(new Label() { Text = Resources.General_DownloadSettings, AutoSize = true });
            panel.Controls.Add(new Label() { Text = Resources.General_LoacalRepository, AutoSize = true });
            panel.Controls.Add(txtDownloadLocation);
            panel.Controls.Add(btnChooseFolder);
            Controls.Add(panel);
        }

        /// <summary>
        /// Shows the stored language (English when none or another is stored) and folder.
        /// </summary>
        public void Initialize()
        {
            shownLanguageIndex = Math.Max(0, Array.IndexOf(cultures, Settings.Default.LastUICulture));
            comboBoxLanguage.SelectedIndex = shownLanguageIndex;
            txtDownloadLocation.Text = Settings.Default.DownloadLocation;
        }

        /// <summary>
        /// Stores the folder, and the language when another was chosen.
        /// </summary>
        public void SaveSettings()
        {
            if (comboBoxLanguage.SelectedIndex != shownLanguageIndex)
            {
                Settings.Default.LastUICulture = cultures[comboBoxLanguage.SelectedIndex];
            }
            Settings.Default.DownloadLocation = txtDownloadLocation.Text.Trim();
            Settings.Default.Save();
        }

        private void btnChooseFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog() { Description = Resources.General_FolderDescription, SelectedPath = txtDownloadLocation.Text })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtDownloadLocation.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
