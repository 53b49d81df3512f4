using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using OneCodeGlobalServices;

using System.Text.RegularExpressions;

using SampleBrowser.Interfaces;
using SampleBrowser.Models.Enums;


namespace Microsoft.OneCodeSearchTool
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    ///
    /// </summary>
    /// <remarks>
    /// <para>
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell. These attributes tell the pkgdef creation
    /// utility what data to put into .pkgdef file.
    /// </para>
    /// <para>
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </para>
    /// </remarks>
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)] // Info on this package for Help/About
    [Guid(GuidList.guidOneCodeSearchToolMenuPkgString)]
    [ProvideOptionPage(typeof(OptionPageGeneral), "Sample Browser", "General", 113, 114, true)]
    [ProvideOptionPage(typeof(OptionPageNetwork), "Sample Browser", "Network", 113, 115, true)]
    [ProvideOptionPage(typeof(OptionPageOther), "Sample Browser", "History", 113, 116, true)]
    [ProvideAutoLoad("{ADFC4E64-0397-11D1-9F4E-00A0C911004F}")]
    [ProvideToolWindow(typeof(MyToolWindow), Height = 600, Width = 1000, Transient = true, Style = VsDockStyle.Tabbed, Orientation = ToolWindowOrientation.Left, PositionX = 100, PositionY = 200)]
    [ProvideService(typeof(SCSGlobalService))]
    public sealed class OneCodeSearchToolPackage : Package
    {
        public static MyToolWindow window;

        private IVsShell currentShell = null;

        private Guid nullGuid = Guid.Empty;
        string currentMRUComboChoice = null;

        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require
        /// any Visual Studio service because at this point the package object is created but
        /// not sited yet inside Visual Studio environment. The place to do all the other
        /// initialization is the Initialize method.
        /// </summary>
        public OneCodeSearchToolPackage()
        {
            // Set here so OneCodeService can reach the package without a service lookup. If more
            // than one instance is constructed, the last one wins.
            _oneCodeSearchToolPackage = this;
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));

            //Create Service OneCodeService
            ((IServiceContainer)this).AddService(typeof(SCSGlobalService), new ServiceCreatorCallback(CreateService), true);
        }

        private object CreateService(IServiceContainer container, Type serviceType)
        {
            // Any other requested type gets null.
            if (typeof(SCSGlobalService) == serviceType)
            {
                return new OneCodeService(this);
            }
            return null;
        }

        #region Command Handlers
        /// <summary>
        /// This function is the callback used to execute the command when the menu item is clicked
        /// </summary>
        private void ShowToolWindow(object sender, EventArgs e)
        {
            IVsWindowFrame windowFrame = GetToolWindow();
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
            // GetToolWindow assigns the static window, so it is non-null by the time it is used
            // here.
            window.InitWithDefaultCondition();
        }

        /// <summary>
        /// This function is the callback that uses the text passed to it to search in sample browser
        /// This is for Search in Code Snippets
        /// </summary>
        public void ShowToolWindowAndSearch(string searchText)
        {
            IVsWindowFrame windowFrame = GetToolWindow();
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
            window.InitFromSearchText(searchText);
        }

        private void ShowToolWindowFromCombo(object sender, EventArgs e)
        {
            //Provide entrance VSCode->carousel SearchBox
            IVsWindowFrame windowFrame = this.GetToolWindow();
            // Compared by reference; only the shared EventArgs.Empty instance is rejected here.
            // Other non-OleMenuCmdEventArgs values are rejected at the end.
            if (e == EventArgs.Empty)
            {
                throw new ArgumentException(Resources.EventArgsRequired);
            }

            OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;

            if (eventArgs != null)
            {
                object inParam = eventArgs.InValue;
                IntPtr outParam = eventArgs.OutValue;

                // Only one of them should be provided
                if (outParam != IntPtr.Zero && inParam != null)
                {
                    throw new ArgumentException(Resources.BothInOutParamsIllegal);
                }

                if (outParam != IntPtr.Zero)
                {
                    // when passed an Output variant, we should fill in the output with
                    // the current value of the selection; generally this is used to show
                    // the user what the current value is before prompting them for a new value.
                    Marshal.GetNativeVariantForObject(currentMRUComboChoice, outParam);
                }
                else if (inParam != null)
                {
                    // when passed an Input variant, the user has selected a new value, so we
                    // should process it
                    // we're being called back with a new value for the list
                    string newChoice = inParam.ToString();

                    // An empty entry only shows the window; the previous choice is kept and no
                    // search runs.
                    if (!string.IsNullOrEmpty(newChoice))
                    {
                        currentMRUComboChoice = newChoice;
                        ErrorHandler.ThrowOnFailure(windowFrame.Show());

                        window.InitFromSearchText(currentMRUComboChoice);
                    }
                    else
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.Show());
                    }
                }
                else
                {
                    throw new ArgumentException(Resources.InOutParamCantBeNULL);
                }
            }
            else
            {
                throw new ArgumentException(Resources.EventArgsRequired);
            }

        }

        private void ShowToolWindowFromEditor(object sender, EventArgs e)
        {
            //Provde entrance VSCode->carousel TextEditor(solution and file need to open)
            //Provde entrance VSCode->carousel CodeWindow(solution and file need to open)
            IVsWindowFrame windowFrame = GetToolWindow();
            ErrorHandler.ThrowOnFailure(windowFrame.Show());

            window.InitFromEditor();
        }

        private void OnFeatureItemSelected(object sender, EventArgs e)
        {
            // Stays UnknownEntry when the sender is not an OleMenuCommand.
            EntryCaller? selection = EntryCaller.UnknownEntry;

            OleMenuCommand cmd = sender as OleMenuCommand;
            if (null != cmd)
            {
                // The IDs must match the range 0x140 to 0x14f registered in Initialize. Both ends
                // of that range, and any other ID, map to UnknownEntry.
                switch (cmd.CommandID.ID)
                {
                    case 0x140:
                        selection = EntryCaller.UnknownEntry;
                        break;
                    case 0x141:
                        selection = EntryCaller.BeginnersGuide;
                        break;
                    case 0x142:
                        selection = EntryCaller.Template;
                        break;
                    case 0x143:
                        selection = EntryCaller.Task;
                        break;
                    case 0x144:
                        selection = EntryCaller.APIMethod;
                        break;
                    case 0x145:
                        selection = EntryCaller.APIProperty;
                        break;
                    case 0x146:
                        selection = EntryCaller.APIField;
                        break;
                    case 0x147:
                        selection = EntryCaller.APIClass;
                        break;
                    case 0x148:
                        selection = EntryCaller.APIEvent;
                        break;
                    case 0x149:
                        selection = EntryCaller.APIStruct;
                        break;
                    case 0x14a:
                        selection = EntryCaller.APIEnum;
                        break;
                    case 0x14b:
                        selection = EntryCaller.APIInterface;
                        break;
                    case 0x14c:
                        selection = EntryCaller.APIAttribute;
                        break;
                    case 0x14d:
                        selection = EntryCaller.APIDelegate;
                        break;
                    case 0x14e:
                        selection = EntryCaller.Both;
                        break;
                    case 0x14f:
                        selection = EntryCaller.UnknownEntry;
                        break;
                    default:
                        selection = EntryCaller.UnknownEntry;
                        break;
                }
            }


            IVsWindowFrame windowFrame = GetToolWindow();
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
            
            window.InitFromToolBarMenu(selection);

        }

        #endregion

        /// <summary>
        /// This function return current tool window if exists
        /// Otherwise, it will create a new tool window and return it
        /// </summary>
        public IVsWindowFrame GetToolWindow()
        {
            // The pane is cached in a static field; once set, it is returned without searching
            // again or loading the package below.
            if (null != window)
            {
                return (IVsWindowFrame)window.Frame;
            }

            //We always create near frame
            //There will be only one instance
            //FindToolWirnwdow(... id = 0 ...)
            window =
                (MyToolWindow)this.FindToolWindow(typeof(MyToolWindow), 0, false);
            if ((null == window) || (null == window.Frame))
            {
                window =
                   (MyToolWindow)this.FindToolWindow(typeof(MyToolWindow), 0, true);
                if ((null == window) || (null == window.Frame))
                {
                    throw new NotSupportedException(Resources.CanNotCreateWindow);
                }
                else
                {
                    // For version 11 and later, the package with this GUID is loaded before the
                    // frame is returned, on both the create path and the find path.
                    if (window.currentVSVersion >= 11)
                    {
                        currentShell = GetService(typeof(SVsShell)) as IVsShell;
                        Guid g = new Guid("881bc9ed-e150-4345-8eba-187155416b11");
                        IVsPackage pkg = null;
                        currentShell.LoadPackage(ref g, out pkg);
                    }
                    return (IVsWindowFrame)window.Frame;
                }
            }
            else
            {
                if (window.currentVSVersion >= 11)
                {
                    currentShell = GetService(typeof(SVsShell)) as IVsShell;
                    Guid g = new Guid("881bc9ed-e150-4345-8eba-187155416b11");
                    IVsPackage pkg = null;
                    currentShell.LoadPackage(ref g, out pkg);
                }
                return (IVsWindowFrame)window.Frame;
            }
        }

        public static OneCodeSearchToolPackage _oneCodeSearchToolPackage = null;


        /////////////////////////////////////////////////////////////////////////////
        // Overriden Package Implementation

        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));
            base.Initialize();
            // Assumes the DTE service is available; dte is used without a null check.
            DTE2 dte = Package.GetGlobalService(typeof(SDTE)) as DTE2;
            EnvDTE.Properties props = dte.get_Properties("Environment", "International");
            string UILCID = props.Item("Language").Value.ToString();

            // Add our command handlers for menu (commands must exist in the .vsct file)
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // If the menu command service is missing, no commands are registered, and the menu,
            // combo and toolbar do nothing.
            if (null != mcs)
            {
                // Create the command for the menu item.
                CommandID menuCommandID = new CommandID(GuidList.guidOneCodeSearchToolCmdSet, 0x101);
                OleMenuCommand menuItem = new OleMenuCommand(ShowToolWindow, menuCommandID);
                mcs.AddCommand(menuItem);

                // Create the command for search selected text
                // The edior toolbar
                CommandID textEditorMenuCommandId = new CommandID(GuidList.guidOneCodeSearchToolFromEditorCmdSet, 0x111);
                OleMenuCommand textEditorMenuItem = new OleMenuCommand(ShowToolWindowFromEditor, textEditorMenuCommandId);
                mcs.AddCommand(textEditorMenuItem);

                CommandID cmdForCombo = new CommandID(GuidList.guidOneCodeSearchToolCmdSet, 0x131);
                OleMenuCommand comboItem = new OleMenuCommand(new EventHandler(ShowToolWindowFromCombo), cmdForCombo);
                mcs.AddCommand(comboItem);

                // Create the commands Sample Browser Toolbar
                int IDEntry = 0x140;
                /*
                This list is same with SearchCondition.Entry_xxxx
                    Unknow		=0x140,
                    Entry_BeginnerGuide = 0x141,
                    Entry_Template = 0x142,
                    Entry_Task=0x143,
                    Entry_APIMemeberFunction=0x144,
                    Entry_APIProperty=0x145,
                    Entry_APIField=0x146,
                    Entry_APIClass=0x147,
                    Entry_APIEvent=0x148,
                    Entry_APIStruct=0x149,
                    Entry_APIEnum=0x14a,
                    Entry_APIInterface=0x14b,
                    Entry_APIAttribute=0x14c,
                    Entry_APIDelegate=0x14d,
                    Entry_Both=0x14e,
                */
                while (IDEntry <= 0x14f)
                {
                    CommandID cmdFeatureDropDownCombo = new CommandID(GuidList.guidOneCodeSearchToolCmdSet, IDEntry);
                    OleMenuCommand cmdFromFeatureDropDownToolBar = new OleMenuCommand(new EventHandler(OnFeatureItemSelected), cmdFeatureDropDownCombo);
                    mcs.AddCommand(cmdFromFeatureDropDownToolBar);

                    //"Attribute" set hidden for Visual Studio 11 and later
                    if (IDEntry == 0x14c)
                    {
                        string currentVSVersion = dte.RegistryRoot;
                        currentVSVersion = currentVSVersion.Substring(currentVSVersion.LastIndexOf('\\') + 1);
                        currentVSVersion = System.Text.RegularExpressions.Regex.Match(currentVSVersion, @"[-+]?[0-9]*\.?[0-9]+").Value;
                        if (currentVSVersion.Contains("."))
                        {
                            currentVSVersion = currentVSVersion.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        }
                        else if (currentVSVersion.Contains(","))
                        {
                            currentVSVersion = currentVSVersion.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        }
                        float currentVSVersionValue = float.Parse(currentVSVersion);
                        // Visibility is set only for 0x14c; every other toolbar command keeps its
                        // default.
                        cmdFromFeatureDropDownToolBar.Visible = currentVSVersionValue >= 11 ? false : true;
                    }
                 
                    IDEntry++;
                }

            }

        }
        #endregion
    }
}
