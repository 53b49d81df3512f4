/*
 * Tests load OneCodeSearchToolPackage through LoadPackage and query the services it adds.
 * LoadPackage first puts a HostDTE into Package.GlobalServices, whose registry root carries the
 * host version, and the tests show that this version decides which commands are visible. Test
 * parallelization is turned off for the whole assembly because the global service table is static
 * and shared between tests.
 */
using System;
using System.ComponentModel.Design;
using EnvDTE;
using Microsoft.OneCodeSearchTool;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using OneCodeGlobalServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OneCodeSearchTool.Tests
{
    /// <summary>
    /// The package as the host loads it.
    /// </summary>
    public class PackageTests
    {
        /// <summary>
        /// These are the command sets the package registers its menu commands under; each command
        /// is looked up by one of these GUIDs plus an ID.
        /// </summary>
        private static readonly Guid commandSet = new Guid("522d7b5a-669d-477d-b67e-e6c7341467ea");
        private static readonly Guid editorCommandSet = new Guid("EF849DA7-EEE3-4A7B-AD97-F0B2C795F17B");

        internal static OneCodeSearchToolPackage LoadPackage(string version)
        {
            // The registry root ends in the version string, so "10.0" gives
            // Software\Microsoft\VisualStudio\10.0.
            Package.GlobalServices[typeof(DTE)] = new HostDTE() { RegistryRoot = @"Software\Microsoft\VisualStudio\" + version, Language = 1033 };
            // Calling SetSite through IVsPackage is what makes the package run Initialize, which
            // registers the commands and services checked below.
            OneCodeSearchToolPackage package = new OneCodeSearchToolPackage();
            ((IVsPackage)package).SetSite(null);
            return package;
        }

        [Theory]
        [InlineData("10.0", true)]
        [InlineData("11.0", false)]
        public void InitializeRegistersTheCommandsAndHidesAttributeFromVersion11(string version, bool attributeVisible)
        {
            OneCodeSearchToolPackage package = LoadPackage(version);
            IMenuCommandService commands = (IMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));

            Assert.NotNull(commands.FindCommand(new CommandID(commandSet, 0x101)));
            Assert.NotNull(commands.FindCommand(new CommandID(editorCommandSet, 0x111)));
            Assert.NotNull(commands.FindCommand(new CommandID(commandSet, 0x131)));
            // All sixteen IDs from 0x140 to 0x14f must be OleMenuCommand instances. Only 0x14c
            // changes visibility with the version, and 0x150, just past the range, must not exist.
            for (int id = 0x140; id <= 0x14f; id++)
            {
                MenuCommand command = commands.FindCommand(new CommandID(commandSet, id));
                Assert.IsType<OleMenuCommand>(command);
                Assert.Equal(id == 0x14c ? attributeVisible : true, command.Visible);
            }
            Assert.Null(commands.FindCommand(new CommandID(commandSet, 0x150)));
        }

        [Fact]
        public void TheGlobalServiceIsOfferedForItsIdentityAlone()
        {
            OneCodeSearchToolPackage package = LoadPackage("11.0");

            // The service is reachable from the package and also from the global service table.
            // Asking by ICSGlobalService returns null, so the service is registered only under the
            // SCSGlobalService type.
            Assert.IsType<OneCodeService>(((IServiceProvider)package).GetService(typeof(SCSGlobalService)));
            Assert.IsType<OneCodeService>(Package.GetGlobalService(typeof(SCSGlobalService)));
            Assert.Null(((IServiceProvider)package).GetService(typeof(ICSGlobalService)));
        }
    }
}
