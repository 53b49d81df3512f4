// Stand-in for the Visual Studio shell's package framework (host API): a package is a service
// container that the host sites and initializes, creates tool windows in frames, and reaches the
// global services that the host sets.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.VisualStudio.ExtensionManager;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public abstract class Package : IServiceContainer, IServiceProvider, IVsPackage
    {
        /// <summary>
        /// The global services that the host sets, by service type; SDTE and EnvDTE.DTE name one
        /// service.
        /// </summary>
        public static readonly Dictionary<Type, object> GlobalServices = new Dictionary<Type, object>()
        {
            { typeof(SVsExtensionManager), new VsExtensionManager(Path.Combine(Path.GetTempPath(), "VisualStudioStub", "Extensions")) },
            { typeof(SVsShell), new VsShell() }
        };

        /// <summary>
        /// The host's container, where a package's promoted services go.
        /// </summary>
        private static readonly ServiceContainer globalContainer = new GlobalServiceContainer();

        private readonly ServiceContainer services;
        private readonly Dictionary<Type, ToolWindowPane> toolWindows = new Dictionary<Type, ToolWindowPane>();

        protected Package()
        {
            this.services = new ServiceContainer(globalContainer);
            this.services.AddService(typeof(IMenuCommandService), new OleMenuCommandService(this));
        }

        public static object GetGlobalService(Type serviceType)
        {
            return globalContainer.GetService(serviceType);
        }

        /// <summary>
        /// The host sites the package, which then initializes.
        /// </summary>
        public int SetSite(IServiceProvider site)
        {
            this.Initialize();
            return 0;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual object GetService(Type serviceType)
        {
            return this.services.GetService(serviceType);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this.GetService(serviceType);
        }

        /// <summary>
        /// The pane of that type, created in a new frame when create is true and there is none.
        /// </summary>
        public ToolWindowPane FindToolWindow(Type toolWindowType, int id, bool create)
        {
            ToolWindowPane pane;
            if (!this.toolWindows.TryGetValue(toolWindowType, out pane) && create)
            {
                pane = (ToolWindowPane)Activator.CreateInstance(toolWindowType);
                pane.Package = this;
                pane.Frame = new WindowFrame(pane);
                this.toolWindows.Add(toolWindowType, pane);
            }
            return pane;
        }

        void IServiceContainer.AddService(Type serviceType, object serviceInstance)
        {
            this.services.AddService(serviceType, serviceInstance);
        }

        void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote)
        {
            this.services.AddService(serviceType, serviceInstance, promote);
        }

        void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            this.services.AddService(serviceType, callback);
        }

        void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            this.services.AddService(serviceType, callback, promote);
        }

        void IServiceContainer.RemoveService(Type serviceType)
        {
            this.services.RemoveService(serviceType);
        }

        void IServiceContainer.RemoveService(Type serviceType, bool promote)
        {
            this.services.RemoveService(serviceType, promote);
        }

        /// <summary>
        /// A package loaded again offers its services anew.
        /// </summary>
        private class GlobalServiceContainer : ServiceContainer
        {
            public override void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
            {
                this.RemoveService(serviceType, promote);
                base.AddService(serviceType, callback, promote);
            }

            public override object GetService(Type serviceType)
            {
                object service;
                lock (GlobalServices)
                {
                    if (GlobalServices.TryGetValue(serviceType == typeof(SDTE) ? typeof(EnvDTE.DTE) : serviceType, out service))
                    {
                        return service;
                    }
                }
                return base.GetService(serviceType);
            }
        }
    }

    /// <summary>
    /// A tool window's content, shown in the frame the host gives it.
    /// </summary>
    public abstract class ToolWindowPane
    {
        protected ToolWindowPane(IServiceProvider provider)
        {
        }

        public object Package { get; set; }

        public object Frame { get; internal set; }

        public string Caption { get; set; }

        public int BitmapResourceID { get; set; }

        public int BitmapIndex { get; set; }

        public virtual object Content { get; set; }
    }

    /// <summary>
    /// The frame of a tool window: showing it shows the pane's content.
    /// </summary>
    public class WindowFrame : IVsWindowFrame
    {
        public WindowFrame(ToolWindowPane pane)
        {
            this.Pane = pane;
        }

        public ToolWindowPane Pane { get; private set; }

        public bool IsVisible { get; private set; }

        public int Show()
        {
            this.IsVisible = true;
            return 0;
        }
    }

    /// <summary>
    /// The shell: packages are loaded by id; it records which were asked for.
    /// </summary>
    public class VsShell : IVsShell
    {
        public readonly List<Guid> LoadedPackages = new List<Guid>();

        public int LoadPackage(ref Guid guidPackage, out IVsPackage ppPackage)
        {
            this.LoadedPackages.Add(guidPackage);
            ppPackage = null;
            return 0;
        }
    }
}
