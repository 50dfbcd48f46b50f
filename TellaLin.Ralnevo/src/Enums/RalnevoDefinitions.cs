/*
 * Defines the module's application keys and its permission strings, written as "area@action". It
 * also lists which manage or update permissions bring access permissions with them, and the
 * permission sets that TechModuleInformation.EvaluateAllowedFunctions returns for administrators
 * and privacy officers.
 */
using System.Collections.Generic;

namespace TellaLin.Ralnevo.Enums
{
    public static class RalnevoDefinitions
    {
        /// <summary>
        /// A static readonly array, so its elements can still be changed by any code that holds it.
        /// </summary>
        public static readonly string[] RalnevoApplicationKeys = { "Tp", "PZE", "PZL" };
    }

    public class RalnevoPermissions
    {
        //Transponder
        public const string CAN_ACCESS_TRANSPONDER     = "transponder@access";
        /// <summary>
        /// Through PermissionDependencies, holding this permission also gives
        /// CAN_ACCESS_TRANSPONDER.
        /// </summary>
        public const string CAN_MANAGE_TRANSPONDER     = "transponder@manage";
        public const string CAN_IMPORT_TRANSPONDER     = "transponder@import";
        public const string CAN_EXPORT_TRANSPONDER     = "transponder@export";

        //infotext
        public const string CAN_ACCESS_INFOTEXT        = "infotext@access";
        public const string CAN_MANAGE_INFOTEXT        = "infotext@manage";

        //devicelogs
        public const string CAN_ACCESS_DEVICELOGS      = "devicelogs@access";

        //timelogs
        public const string CAN_ACCESS_TIMELOGS        = "timelogs@access";
        public const string CAN_EXPORT_TIMELOGS        = "timelogs@export";

        //pzedevices
        public const string CAN_ACCESS_DEVICE          = "device@access";
        public const string CAN_MANAGE_DEVICE          = "device@manage";
        /// <summary>
        /// Both CAN_UPDATE_DEVICE and CAN_MANAGE_DEVICE imply CAN_ACCESS_DEVICE in
        /// PermissionDependencies.
        /// </summary>
        public const string CAN_UPDATE_DEVICE          = "device@update";

        public const string CAN_ACCESS_RALNEVO         = "ralnevo@access";
        public const string CAN_MANAGE_SETTINGS        = "dfsettings@manage";

        //permission dependencies, first one is the owner (manage) and the rest are possessed by the owner
        internal readonly Dictionary<string, string[]> PermissionDependencies = new Dictionary<string, string[]>()
        {
            { CAN_MANAGE_TRANSPONDER, new[] { CAN_ACCESS_TRANSPONDER } },
            { CAN_MANAGE_INFOTEXT, new[] { CAN_ACCESS_INFOTEXT } },
            { CAN_UPDATE_DEVICE, new[] { CAN_ACCESS_DEVICE } },
            { CAN_MANAGE_DEVICE, new[] { CAN_ACCESS_DEVICE } },
        };

        /// <summary>
        /// Contains all 14 permission constants defined in this class, so an administrator gets
        /// every module function.
        /// </summary>
        public static readonly string[] ImportantAdminRights =
        {
            CAN_ACCESS_RALNEVO,
            CAN_ACCESS_TRANSPONDER,
            CAN_MANAGE_TRANSPONDER,
            CAN_IMPORT_TRANSPONDER,
            CAN_EXPORT_TRANSPONDER,
            CAN_ACCESS_INFOTEXT,
            CAN_MANAGE_INFOTEXT,
            CAN_ACCESS_DEVICELOGS,
            CAN_ACCESS_TIMELOGS,
            CAN_EXPORT_TIMELOGS,
            CAN_ACCESS_DEVICE,
            CAN_MANAGE_DEVICE,
            CAN_UPDATE_DEVICE,
            CAN_MANAGE_SETTINGS,
        };

        /// <summary>
        /// Eight entries: access rights, plus export of transponders and time logs. It has none of
        /// the manage, import or update rights and no settings right, so a privacy officer can view
        /// and export but not change anything.
        /// </summary>
        public static readonly string[] ImportantPrivacyOfficerRights =
        {
            CAN_ACCESS_RALNEVO,
            CAN_ACCESS_TRANSPONDER,
            CAN_EXPORT_TRANSPONDER,
            CAN_ACCESS_INFOTEXT,
            CAN_ACCESS_DEVICELOGS,
            CAN_ACCESS_TIMELOGS,
            CAN_EXPORT_TIMELOGS,
            CAN_ACCESS_DEVICE,
        };
    }
}
