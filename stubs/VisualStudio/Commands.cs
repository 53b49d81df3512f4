// Stand-in for the Visual Studio shell's commands (host API): a command service that holds the
// package's commands, and commands that the host invokes with an in value or an out pointer.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Shell
{
    public class OleMenuCommandService : MenuCommandService
    {
        public OleMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }

    public class OleMenuCommand : MenuCommand
    {
        private readonly EventHandler invokeHandler;

        public OleMenuCommand(EventHandler invokeHandler, CommandID id)
            : base(invokeHandler, id)
        {
            this.invokeHandler = invokeHandler;
        }

        public override void Invoke(object inArg)
        {
            this.Invoke(inArg, IntPtr.Zero);
        }

        /// <summary>
        /// Runs the command as the shell does: with a value chosen, or asking for the current one.
        /// </summary>
        public virtual void Invoke(object inArg, IntPtr outArg)
        {
            this.invokeHandler(this, new OleMenuCmdEventArgs(inArg, outArg));
        }
    }

    public class OleMenuCmdEventArgs : EventArgs
    {
        public OleMenuCmdEventArgs(object inParam, IntPtr outParam)
        {
            this.InValue = inParam;
            this.OutValue = outParam;
        }

        public object InValue { get; private set; }

        public IntPtr OutValue { get; private set; }
    }

    /// <summary>
    /// A Tools > Options page: the host shows its Window, and OK applies it.
    /// </summary>
    public class DialogPage : Component
    {
        protected virtual IWin32Window Window
        {
            get { return null; }
        }

        /// <summary>
        /// The page's window, as the host reads it to show the page.
        /// </summary>
        public IWin32Window PageWindow
        {
            get { return this.Window; }
        }

        public virtual void LoadSettingsFromStorage()
        {
        }

        /// <summary>
        /// The host's OK.
        /// </summary>
        public void Apply()
        {
            this.OnApply(new PageApplyEventArgs());
        }

        protected virtual void OnApply(PageApplyEventArgs e)
        {
        }

        public class PageApplyEventArgs : EventArgs
        {
            public ApplyKind ApplyBehavior { get; set; }
        }

        public enum ApplyKind
        {
            Apply,
            Cancel,
            CancelNoNavigate
        }
    }
}

namespace Microsoft.VisualStudio
{
    public static class ErrorHandler
    {
        /// <summary>
        /// Throws the exception of a failed HRESULT; returns the others.
        /// </summary>
        public static int ThrowOnFailure(int hr)
        {
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            return hr;
        }
    }
}
