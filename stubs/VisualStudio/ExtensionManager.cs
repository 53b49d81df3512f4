// Stand-in for the Visual Studio extension manager (host API): it installs a .vsix by the id in
// its manifest, records it, and uninstalls it again. Only the members that the code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace Microsoft.VisualStudio.ExtensionManager
{
    public interface IExtension
    {
        string Id { get; }
    }

    public interface IInstallableExtension : IExtension
    {
        string PackagePath { get; }
    }

    public interface IInstalledExtension : IExtension
    {
        string InstallPath { get; }
    }

    /// <summary>Service identity of the extension manager.</summary>
    public interface SVsExtensionManager
    {
    }

    public interface IVsExtensionManager
    {
        IInstalledExtension GetInstalledExtension(string identifier);
        IInstallableExtension CreateInstallableExtension(string extensionPath);
        /// <summary>
        /// The stub ignores perMachine and always returns None; the real manager installs per
        /// machine or per user according to that flag and can report that a restart is needed.
        /// </summary>
        RestartReason Install(IInstallableExtension extension, bool perMachine);
        void Uninstall(IInstalledExtension extension);
    }

    public enum RestartReason
    {
        None
    }

    public class NotInstalledException : Exception
    {
        public NotInstalledException(string identifier)
            : base("The extension " + identifier + " is not installed.")
        {
        }
    }

    public class AlreadyInstalledException : Exception
    {
        public AlreadyInstalledException(string identifier)
            : base("The extension " + identifier + " is already installed.")
        {
        }
    }

    /// <summary>
    /// Installs an extension by extracting its package into a folder of its own under
    /// <see cref="ExtensionsRoot"/>, named by the id; that folder is the record of the install.
    /// </summary>
    public class VsExtensionManager : IVsExtensionManager
    {
        public string ExtensionsRoot { get; set; }

        public VsExtensionManager(string extensionsRoot)
        {
            this.ExtensionsRoot = extensionsRoot;
        }

        public IInstalledExtension GetInstalledExtension(string identifier)
        {
            string path = this.PathOf(identifier);
            if (!Directory.Exists(path))
            {
                throw new NotInstalledException(identifier);
            }
            return new Extension(identifier, path);
        }

        public IInstallableExtension CreateInstallableExtension(string extensionPath)
        {
            using (ZipArchive archive = ZipFile.OpenRead(extensionPath))
            {
                ZipArchiveEntry manifest = archive.GetEntry("extension.vsixmanifest");
                if (manifest == null)
                {
                    throw new InvalidDataException(extensionPath + " has no extension.vsixmanifest.");
                }
                XmlDocument doc = new XmlDocument();
                using (Stream stream = manifest.Open())
                {
                    doc.Load(stream);
                }
                foreach (XmlElement element in doc.GetElementsByTagName("*"))
                {
                    // Only the id is taken from the manifest here, while the real manager reads
                    // the whole manifest, such as the extension's name and version.
                    if ((element.LocalName == "Identity" || element.LocalName == "Identifier") && element.HasAttribute("Id"))
                    {
                        return new Extension(element.GetAttribute("Id"), extensionPath);
                    }
                }
            }
            throw new InvalidDataException(extensionPath + " names no extension id.");
        }

        public RestartReason Install(IInstallableExtension extension, bool perMachine)
        {
            string path = this.PathOf(extension.Id);
            if (Directory.Exists(path))
            {
                throw new AlreadyInstalledException(extension.Id);
            }
            ZipFile.ExtractToDirectory(extension.PackagePath, path);
            return RestartReason.None;
        }

        public void Uninstall(IInstalledExtension extension)
        {
            string path = this.PathOf(extension.Id);
            if (!Directory.Exists(path))
            {
                throw new NotInstalledException(extension.Id);
            }
            Directory.Delete(path, true);
        }

        private string PathOf(string identifier)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                identifier = identifier.Replace(c, '_');
            }
            return Path.Combine(this.ExtensionsRoot, identifier);
        }

        private class Extension : IInstallableExtension, IInstalledExtension
        {
            public Extension(string id, string path)
            {
                this.Id = id;
                this.PackagePath = path;
            }

            public string Id { get; private set; }

            public string PackagePath { get; private set; }

            public string InstallPath
            {
                get { return this.PackagePath; }
            }
        }
    }
}
