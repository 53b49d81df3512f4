/*
 * Tests drive the three option pages through the controls of their PageWindow. Each test seeds
 * Settings.Default, builds a page, finds its controls by type with Find and checks what they show,
 * then edits them and calls Apply to check what is written back. Settings.Default is shared static
 * state, so each test sets the settings it checks before building the page, and the values it
 * leaves behind carry into later tests. Lookups by position such as modes[2] or texts[1] depend on
 * the order Find returns, which follows the page's control tree.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.OneCodeSearchTool;
using Microsoft.VisualStudio.Shell;
using SampleBrowser.Properties;
using Xunit;

namespace OneCodeSearchTool.Tests
{
    /// <summary>
    /// Tools > Options > Sample Browser, read through each page's window as the host reads it.
    /// </summary>
    public class OptionPageTests
    {
        /// <summary>
        /// Walks the tree depth first in Controls order and adds a match before its own
        /// descendants. A match's children are still searched, so nested matches are returned too.
        /// </summary>
        private static List<T> Find<T>(Control root) where T : Control
        {
            List<T> found = new List<T>();
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    found.Add((T)child);
                }
                found.AddRange(Find<T>(child));
            }
            return found;
        }

        [Fact]
        public void GeneralShowsAndStoresTheLanguageAndTheFolder()
        {
            Settings.Default.LastUICulture = "ja-JP";
            Settings.Default.DownloadLocation = "/tmp/samples";
            OptionPageGeneral page = new OptionPageGeneral();
            // The cast is needed because PageWindow is typed as IWin32Window; it assumes the
            // page's window is a WinForms control.
            Control window = (Control)page.PageWindow;
            // Single makes the test fail if the page holds no combo box or more than one.
            ComboBox language = Find<ComboBox>(window).Single();

            // The stored culture name ja-JP appears as its display text, so the combo box holds
            // display names rather than culture codes.
            Assert.Equal("日本語", language.SelectedItem);
            Assert.Equal("/tmp/samples", Find<TextBox>(window).Single().Text);

            // This assumes index 12 holds de-DE, which ties the test to the list's item order.
            language.SelectedIndex = 12;
            // The surrounding spaces let the assertion below show that Apply trims the folder
            // before storing it.
            Find<TextBox>(window).Single().Text = " /tmp/other ";
            page.Apply();

            Assert.Equal("de-DE", Settings.Default.LastUICulture);
            Assert.Equal("/tmp/other", Settings.Default.DownloadLocation);
        }

        [Fact]
        public void GeneralKeepsAnUnsetLanguageThatWasNotChanged()
        {
            // An empty culture stands for no chosen language.
            Settings.Default.LastUICulture = "";
            OptionPageGeneral page = new OptionPageGeneral();
            Control window = (Control)page.PageWindow;

            // The unset culture shows as the first item.
            Assert.Equal(0, Find<ComboBox>(window).Single().SelectedIndex);
            page.Apply();

            // Applying without touching the combo box must leave the setting empty rather than
            // store the culture of item 0.
            Assert.Equal("", Settings.Default.LastUICulture);
        }

        [Fact]
        public void NetworkShowsAndStoresTheCustomProxy()
        {
            // Mode 2 shows as the third radio button found, so ProxyMode is the index of the
            // checked button in Find order.
            Settings.Default.ProxyMode = 2;
            Settings.Default.ProxyServer = "proxy.local";
            // An empty stored port is shown as 80.
            Settings.Default.ProxyPort = "";
            Settings.Default.ProxyType = "Socks5";
            OptionPageNetwork page = new OptionPageNetwork();
            Control window = (Control)page.PageWindow;
            List<RadioButton> modes = Find<RadioButton>(window);
            List<TextBox> texts = Find<TextBox>(window);

            Assert.True(modes[2].Checked);
            Assert.Equal("proxy.local", texts[0].Text);
            Assert.Equal("80", texts[1].Text);
            Assert.Equal("Socks5", Find<ComboBox>(window).Single().SelectedItem);

            texts[1].Text = "1080";
            page.Apply();
            Assert.Equal("1080", Settings.Default.ProxyPort);

            // After another button is checked, Apply stores that button's index.
            modes[1].Checked = true;
            page.Apply();
            Assert.Equal(1, Settings.Default.ProxyMode);
        }

        [Fact]
        public void HistoryShowsAndStoresTheHistorySize()
        {
            Settings.Default.historySize = 7;
            OptionPageOther page = new OptionPageOther();
            Control window = (Control)page.PageWindow;
            NumericUpDown size = Find<NumericUpDown>(window).Single();

            // The int 7 converts to decimal to compare with Value.
            Assert.Equal(7, size.Value);
            size.Value = 3;
            page.Apply();

            Assert.Equal(3, Settings.Default.historySize);
        }
    }
}
