// MUST match guids.h
using System;

namespace Microsoft.OneCodeSearchTool
{
    /// <summary>
    /// The command-set GUIDs are paired with command IDs in the package's Initialize. Changing one
    /// here without the command table leaves those commands unbound.
    /// </summary>
    static class GuidList
    {
        // VS2012+, Native CN, Guid OneCodeSearchTool VSCode
        public const string guidOneCodeSearchToolMenuPkgString = "c32000b7-db76-455d-97ed-920e5e819ec0";
        public const string guidOneCodeSearchToolCmdSetString = "522d7b5a-669d-477d-b67e-e6c7341467ea";

        //VS Library VSCode
        public const string guidToolWindowPersistanceString = "8E864910-AA6E-4E37-9102-EF17445F5D36";
        public const string guidOneCodeSearchToolFromEditorCmdSetString = "EF849DA7-EEE3-4A7B-AD97-F0B2C795F17B";

        //VS2012+, Native CN, Guid OneCodeSearchTool VSCode
        public static readonly Guid guidOneCodeSearchToolCmdSet = new Guid(guidOneCodeSearchToolCmdSetString);

        //VS Library VSCode
        public static readonly Guid guidOneCodeSearchToolFromEditorCmdSet = new Guid(guidOneCodeSearchToolFromEditorCmdSetString);
    };
}
