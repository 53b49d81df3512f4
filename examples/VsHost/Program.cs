// The example host: does Visual Studio's part for the package on the stand-in host. It sets the
// global services, creates and initializes the package, then shows an options page or runs a
// command, or the global service, as its arguments say.
using System;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.OneCodeSearchTool;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using OneCodeGlobalServices;

namespace VsHost
{
    /// <summary>
    /// Main's exit codes are 0 on success, 2 for a usage error and 1 when a command, the service or
    /// the tool window throws.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The group of the package's menu, combo and toolbar commands; each id passed with it
        /// below picks one command in the group.
        /// </summary>
        private static readonly Guid commandSet = new Guid("522d7b5a-669d-477d-b67e-e6c7341467ea");
        /// <summary>
        /// A second group, used here only for the editor selection command.
        /// </summary>
        private static readonly Guid editorCommandSet = new Guid("EF849DA7-EEE3-4A7B-AD97-F0B2C795F17B");

        private const string Usage = "usage: VsHost [--version 11.0] options General|Network|History | menu | selection FILE TEXT | combo TEXT | toolbar ID | service TEXT";

        [STAThread]
        public static int Main(string[] args)
        {
            // The version only builds the registry root: --version 12.0 gives
            // Software\Microsoft\VisualStudio\12.0.
            string version = "11.0";
            if (args.Length > 1 && args[0] == "--version")
            {
                version = args[1];
                // Drops the option and its value, so --version 12.0 menu leaves just menu.
                args = new System.Collections.Generic.List<string>(args).GetRange(2, args.Length - 2).ToArray();
            }
            // With nothing left to run, Main prints the usage and returns 2.
            if (args.Length == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            HostDTE dte = new HostDTE()
            {
                RegistryRoot = @"Software\Microsoft\VisualStudio\" + version,
                FullName = @"C:\Program Files\Microsoft Visual Studio\Common7\IDE\devenv.exe",
                Language = 1033
            };
            // An active document is supplied only for selection given exactly a file and a text;
            // every other run has none.
            if (args[0] == "selection" && args.Length == 3)
            {
                dte.ActiveDocument = new HostDocument() { FullName = args[1], Text = args[2] };
            }
            // Registered before the package is created and sited, so it is already in place when
            // SetSite runs.
            Package.GlobalServices[typeof(DTE)] = dte;

            OneCodeSearchToolPackage package = new OneCodeSearchToolPackage();
            ((IVsPackage)package).SetSite(null);
            Console.WriteLine("Package initialized on version " + version + ".");

            try
            {
                // A missing second argument throws inside this try, and the catch below turns that
                // into exit code 1.
                switch (args[0])
                {
                    case "options":
                        // The options page returns on its own and never shows the tool window.
                        return ShowOptionPage(args[1]);
                    case "menu":
                        Invoke(package, commandSet, 0x101, null);
                        break;
                    case "selection":
                        Invoke(package, editorCommandSet, 0x111, null);
                        break;
                    case "combo":
                        // The combo is given the text first and asked for its current text in a
                        // separate call.
                        Invoke(package, commandSet, 0x131, args[1]);
                        Console.WriteLine("Combo text: " + ComboText(package));
                        break;
                    case "toolbar":
                        // The id is parsed as hexadecimal, so 131 and 0x131 both mean the combo's
                        // id.
                        Invoke(package, commandSet, Convert.ToInt32(args[1], 16), null);
                        break;
                    case "service":
                        ICSGlobalService service = (ICSGlobalService)Package.GetGlobalService(typeof(SCSGlobalService));
                        service.ShowToolWindowAndSearch(args[1]);
                        break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
                // Every command case ends here, reading the package's static window field after
                // the command has run.
                ShowToolWindow(OneCodeSearchToolPackage.window);
                return 0;
            }
            catch (Exception ex)
            {
                // Under Mono the tool window's WPF content cannot load: this is where it stops.
                Console.Error.WriteLine("The tool window could not be created: " + ex.GetBaseException().Message);
                return 1;
            }
        }

        /// <summary>
        /// Looks the command up by group and id in the package's menu command service and runs it
        /// with the given input and no output pointer; FindCommand gives null for an unknown id,
        /// and the call then throws.
        /// </summary>
        private static void Invoke(OneCodeSearchToolPackage package, Guid group, int id, object inArg)
        {
            OleMenuCommandService commands = (OleMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            OleMenuCommand command = (OleMenuCommand)commands.FindCommand(new CommandID(group, id));
            Console.WriteLine("Running command 0x" + id.ToString("x") + ".");
            command.Invoke(inArg, IntPtr.Zero);
        }

        /// <summary>
        /// Asks the combo for its current text, as the shell does, through an out variant.
        /// </summary>
        private static object ComboText(OneCodeSearchToolPackage package)
        {
            OleMenuCommandService commands = (OleMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            OleMenuCommand command = (OleMenuCommand)commands.FindCommand(new CommandID(commandSet, 0x131));
            // 32 bytes is more than a VARIANT needs (16 on 32-bit, 24 on 64-bit), leaving room for
            // the command to write its result.
            IntPtr variant = Marshal.AllocCoTaskMem(32);
            try
            {
                command.Invoke(null, variant);
                // Read back only after Invoke returns; the finally frees the block whether or not
                // this throws.
                return Marshal.GetObjectForNativeVariant(variant);
            }
            finally
            {
                Marshal.FreeCoTaskMem(variant);
            }
        }

        /// <summary>
        /// Shows an options page in a form whose OK applies it.
        /// </summary>
        private static int ShowOptionPage(string name)
        {
            DialogPage page;
            switch (name)
            {
                case "General":
                    page = new OptionPageGeneral();
                    break;
                case "Network":
                    page = new OptionPageNetwork();
                    break;
                // The History argument opens OptionPageOther.
                case "History":
                    page = new OptionPageOther();
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
            // The page's window is cast to a Windows Forms control and fills the form, with the OK
            // button docked below it.
            Control window = (Control)page.PageWindow;
            window.Dock = DockStyle.Fill;
            Button ok = new Button() { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // AcceptButton lets Enter press OK. Closing the form any other way gives a result
            // other than OK, and nothing is applied.
            using (Form form = new Form() { Text = "Options - Sample Browser - " + name, Width = 480, Height = 560, AcceptButton = ok })
            {
                form.Controls.Add(window);
                form.Controls.Add(ok);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK result applies the page's values.
                    page.Apply();
                    Console.WriteLine("Saved.");
                }
            }
            return 0;
        }

        /// <summary>
        /// Shows the tool window's content in a window of its own, as the frame would. The WPF
        /// application is created first, as the host has one (Application.Current).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowToolWindow(ToolWindowPane pane)
        {
            // One Application can exist per AppDomain, so this runs once per process. Because the
            // method is not inlined, the WPF types are loaded only at the call inside Main's try,
            // where a failure is caught.
            new System.Windows.Application();
            Console.WriteLine("Showing the tool window \"" + pane.Caption + "\".");
            // ShowDialog blocks until the window closes, so Main returns 0 only after that.
            new System.Windows.Window() { Title = pane.Caption, Content = pane.Content }.ShowDialog();
        }
    }
}
