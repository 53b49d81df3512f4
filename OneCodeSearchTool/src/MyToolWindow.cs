using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using SampleBrowser.Interfaces;
using EnvDTE80;
using System.Globalization;
using SampleBrowser.Models;
using SampleBrowser.Models.Enums;
using System.Text.RegularExpressions;


namespace Microsoft.OneCodeSearchTool
{
    /// <summary>
    /// This class implements the tool window exposed by this package and hosts a user control.
    ///
    /// </summary>
    /// <remarks>
    /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
    /// usually implemented by the package implementer.
    ///
    /// This class derives from the ToolWindowPane class provided from the MPF in order to use its 
    /// implementation of the IVsWindowPane interface.
    /// </remarks>
    [Guid("b93fbb71-e026-43af-9a6c-b40cd94dedc9")]
    public class MyToolWindow : ToolWindowPane
    {
        IBrowserToolWindow mainWin;
        EnvDTE.DTE dte;
        public float currentVSVersion;
        /// <summary>
        /// Standard constructor for the tool window.
        /// </summary>
        public MyToolWindow()
            : base(null)
        {
            currentVSVersion = 0f;
            dte = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
            mainWin = SampleBrowser.NavigateWindow.BrowserToolWindow();
            // The last segment of the registry root holds the version, e.g. a root ending in
            // "\11.0" leaves "11.0".
            string ver = dte.RegistryRoot;
            ver = ver.Substring(ver.LastIndexOf('\\') + 1);
            // Keeps only the first number in the segment; if none is found the result is empty and
            // float.Parse below throws FormatException.
            ver = System.Text.RegularExpressions.Regex.Match(ver, @"[-+]?[0-9]*\.?[0-9]+").Value;
            // float.Parse uses the current culture, so the separator is swapped first. Without it,
            // a culture whose decimal mark is "," would treat "." as a group separator and read
            // "11.0" as 110.
            if (ver.Contains("."))
            {
                ver = ver.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            else if (ver.Contains(","))
            {
                ver = ver.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            mainWin.CurrentVSVersion = float.Parse(ver);
            currentVSVersion = mainWin.CurrentVSVersion;
            mainWin.DevenvPath = dte.FullName;
            EnvDTE.Properties props = dte.get_Properties("Environment", "International");
            mainWin.CurrentVSLanguage = props.Item("Language").Value.ToString();
            // True only when this environment variable exists and is non-empty.
            mainWin.SupportSampleVSIX = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("VS110COMNTOOLS"));
            this.Caption = Resources.ToolWindowTitle;
            base.BitmapResourceID = 301;
            base.BitmapIndex = 1;
            this.Content = mainWin;
        }

        public void SetCurrentTab()
        {
            
        }

        /// <summary>
        /// Get the language of the active document from its file extension
        /// </summary>
        private string GetCurrentLanguage()
        {
            string FileName = dte.ActiveDocument.FullName;
            string[] split = FileName.Split('.');

            // Get the last element in the array
            string lastElement = split[split.Length - 1];

            switch(lastElement){
                case "cs":
                    return "C#";
                case "vb":
                    return "VB";
                case "cpp":
                    return "C++";
                case "h":
                    return "C++";
                case "fs":
                    return "F#";
                default:
                    return "All Languages";
            }

        }

        /// <summary>
        /// Get the text that user has selected and call mainwindow's method to search 
        /// </summary>
        public void InitFromEditor()
        {
            // This guard also protects GetCurrentLanguage, which reads ActiveDocument without
            // checking it.
            if (dte.ActiveDocument == null ||
                null == (EnvDTE.TextSelection)dte.ActiveDocument.Selection)
            {
                return;
            }
            
            var selection = (EnvDTE.TextSelection)dte.ActiveDocument.Selection;
            string text = selection.Text;
            string currentLanguage = this.GetCurrentLanguage();

            SearchCondition searchCondition = new SearchCondition();
            searchCondition.TxtCondition = text;
            // The language filter always has exactly one entry, which is "All Languages" for
            // unknown extensions.
            searchCondition.LanguagesCondition = new System.Collections.Generic.List<string>() { currentLanguage };

            mainWin.SearchFromEditor(searchCondition);
        }

        /// <summary>
        /// Sets no language filter, unlike InitFromEditor.
        /// </summary>
        public void InitFromSearchText(string text)
        {
            SearchCondition searchCondition = new SearchCondition();
            searchCondition.TxtCondition = text;
            mainWin.SearchFromEditor(searchCondition);
        }

        public void InitFromToolBarMenu(EntryCaller? selection)
        {
            // Depends on the static SampleBrowser.MainWindow._mainWindow having been set before
            // any toolbar command runs.
            SearchCondition searchCondition = SampleBrowser.MainWindow._mainWindow.GetSearchConditionFromEntryUIHelper(selection);
            mainWin.SearchFromEditor(searchCondition);
        }

        /// <summary>
        /// Load SampleBrowser with search condition stored in regitry 
        /// Call this method when command is clicked from menu
        /// </summary>
        public void InitWithDefaultCondition()
        {
            //Get search condition stored in registry
            SearchCondition searchCondition = SampleBrowser.MainWindow._mainWindow.GetSearchCondition();
            mainWin.SearchFromEditor(searchCondition);

        }
    
    }
}
