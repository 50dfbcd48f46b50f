/*
 * Defines the rights as "area@action" string constants, a table of the rights each right directly
 * requires, and seven fixed arrays of rights, one per role preset. The table keys and the preset
 * entries hold the string values, not the constant names, so two constants with equal values would
 * count as one right there. The dependency table is an instance field that each new object builds
 * again, while the preset arrays are static and shared by all callers. Each preset is written out
 * in full and is not built from another preset or from the table. A change to a right's
 * prerequisites therefore leaves every preset as it is.
 */
using System.Collections.Generic;

namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Holds the permission identifiers, the prerequisites between them and the preset rights per
    /// role. Each identifier has the form "area@action". Some related rights live in an area of
    /// their own, for example "userSensitive" beside "userProfiles" and "projectsMonetary" beside
    /// "projects". The identifiers are const, so their values are copied into each assembly that
    /// uses them at compile time. A changed value reaches that assembly only after it is rebuilt.
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// Granted by the admin, HR, HR-with-project-manager and full presets, but not by privacy,
        /// edit or view.
        /// </summary>
        public const string CAN_SWITCH_IDENTITY = "core@switchIdentity";
        /// <summary>
        /// Has no prerequisite entry, and no right in the table requires it. Every one of the seven
        /// presets lists it.
        /// </summary>
        public const string CAN_LOGON = "core@logon";

        /// <summary>
        /// Only ImportantAdminRights includes this right.
        /// </summary>
        public const string CAN_ADMINISTRATE = "core@administrate";

        /// <summary>
        /// Serves as a prerequisite outside its own area: CAN_UPLOAD_PROJECTS,
        /// CAN_DOWNLOAD_PROJECTS, CAN_UPLOAD_TIMEENTRIES and CAN_DOWNLOAD_TIMEENTRIES each list it
        /// directly. Every preset grants it, the privacy preset included, although that preset has
        /// none of those four transfer rights.
        /// </summary>
        public const string CAN_ACCESS_SYNC = "sync@access";

        /// <summary>
        /// CAN_ACCESS_LOGGING itself requires CAN_ACCESS_TASKS and CAN_ACCESS_PROJECTS. The manage
        /// and change logging rights therefore reach those two through it.
        /// </summary>
        public const string CAN_ACCESS_LOGGING = "logging@access";
        /// <summary>
        /// The view and privacy presets grant CAN_ACCESS_LOGGING without this right. Edit, full,
        /// HR, HR-with-project-manager and admin grant it together with CAN_CHANGE_LOGGING.
        /// </summary>
        public const string CAN_MANAGE_LOGGING = "logging@manage";
        /// <summary>
        /// The action part is "settings", not "change", so this right is matched by that value. It
        /// has the same single prerequisite as CAN_MANAGE_LOGGING, and neither of the two requires
        /// the other.
        /// </summary>
        public const string CAN_CHANGE_LOGGING = "logging@settings";

        /// <summary>
        /// Has no prerequisite entry. Only the admin and privacy presets grant it.
        /// </summary>
        public const string CAN_SEEALL_PROJECTS = "projects@seeall";
        /// <summary>
        /// Root of the project area. CAN_MANAGE_PROJECTS, CAN_UPLOAD_PROJECTS, CAN_EXPORT_PROJECTS
        /// and CAN_ACCESS_PROJECTS_MONETARY list it directly, and so does CAN_ACCESS_LOGGING. Every
        /// preset grants it.
        /// </summary>
        public const string CAN_ACCESS_PROJECTS = "projects@access";
        /// <summary>
        /// Requires CAN_ACCESS_PROJECTS. CAN_IMPORT_PROJECTS, CAN_DOWNLOAD_PROJECTS and
        /// CAN_MANAGE_PROJECTS_MONETARY each list it directly, so all project changes pass through
        /// it. Of the presets, only full, HR-with-project-manager and admin include it.
        /// </summary>
        public const string CAN_MANAGE_PROJECTS = "projects@manage";
        /// <summary>
        /// Upload requires CAN_ACCESS_PROJECTS and CAN_ACCESS_SYNC. Download requires
        /// CAN_MANAGE_PROJECTS, CAN_MANAGE_TASKS and CAN_ACCESS_SYNC, so by the chains it also
        /// requires both access rights.
        /// </summary>
        public const string CAN_UPLOAD_PROJECTS = "projects@upload";
        /// <summary>
        /// The HR preset has project upload but not download, and it also lacks CAN_MANAGE_PROJECTS
        /// and CAN_MANAGE_TASKS, which download lists. Full, HR-with-project-manager and admin
        /// carry download together with all three of its direct prerequisites.
        /// </summary>
        public const string CAN_DOWNLOAD_PROJECTS = "projects@download";
        /// <summary>
        /// The report rights of customers, time entries and summary each require their area's
        /// access right, but nothing in the table ties this one to CAN_ACCESS_PROJECTS. The
        /// privacy, full, HR-with-project-manager and admin presets grant it; HR, edit and view do
        /// not.
        /// </summary>
        public const string CAN_REPORT_PROJECTS = "projects@report";
        /// <summary>
        /// Requires only CAN_ACCESS_PROJECTS, so exporting needs no manage right. Every preset
        /// grants it, view included.
        /// </summary>
        public const string CAN_EXPORT_PROJECTS = "projects@export";
        /// <summary>
        /// Requires CAN_MANAGE_PROJECTS, and through it CAN_ACCESS_PROJECTS one step further. Full,
        /// HR-with-project-manager and admin are the presets that grant it.
        /// </summary>
        public const string CAN_IMPORT_PROJECTS = "projects@import";

        /// <summary>
        /// The monetary rights form their own area. CAN_MANAGE_PROJECTS_MONETARY requires
        /// CAN_MANAGE_PROJECTS, not CAN_ACCESS_PROJECTS_MONETARY.
        /// </summary>
        public const string CAN_ACCESS_PROJECTS_MONETARY = "projectsMonetary@access";
        /// <summary>
        /// The privacy and HR-with-project-manager presets stop at access and export of monetary
        /// data. This manage right is in the admin preset only.
        /// </summary>
        public const string CAN_MANAGE_PROJECTS_MONETARY = "projectsMonetary@manage";
        /// <summary>
        /// Requires CAN_ACCESS_PROJECTS_MONETARY, which in turn requires CAN_ACCESS_PROJECTS, so
        /// exporting monetary data needs no manage right. The privacy, HR-with-project-manager and
        /// admin presets grant it.
        /// </summary>
        public const string CAN_EXPORT_PROJECTS_MONETARY = "projectsMonetary@export";
        /// <summary>
        /// Its three-step chain is the longest in the table. Every other chain reaches at most two
        /// steps, for example CAN_IMPORT_TASKS to CAN_MANAGE_TASKS to CAN_ACCESS_TASKS.
        /// </summary>
        public const string CAN_IMPORT_PROJECTS_MONETARY = "projectsMonetary@import";

        /// <summary>
        /// Root of the customer area. Manage, export and report list it directly, and import
        /// reaches it through manage. Every preset grants it.
        /// </summary>
        public const string CAN_ACCESS_CUSTOMERS = "customers@access";
        /// <summary>
        /// Unlike project manage, the HR preset includes this right, together with customer import.
        /// Full, HR-with-project-manager and admin also grant it; view, edit and privacy do not.
        /// </summary>
        public const string CAN_MANAGE_CUSTOMERS = "customers@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_CUSTOMERS, so privacy grants it without manage. Edit and view
        /// lack it, although they grant CAN_EXPORT_PROJECTS and CAN_EXPORT_TASKS.
        /// </summary>
        public const string CAN_EXPORT_CUSTOMERS = "customers@export";
        /// <summary>
        /// Requires CAN_MANAGE_CUSTOMERS and reaches CAN_ACCESS_CUSTOMERS through it. HR,
        /// HR-with-project-manager, full and admin grant it.
        /// </summary>
        public const string CAN_IMPORT_CUSTOMERS = "customers@import";
        /// <summary>
        /// Requires only CAN_ACCESS_CUSTOMERS, not manage. Privacy, HR, HR-with-project-manager,
        /// full and admin grant it; edit and view do not.
        /// </summary>
        public const string CAN_REPORT_CUSTOMERS = "customers@report";

        /// <summary>
        /// The area part is "commonTasks", so the identifiers differ from the constant names.
        /// </summary>
        public const string CAN_ACCESS_TASKS = "commonTasks@access";
        /// <summary>
        /// Requires CAN_ACCESS_TASKS. Both CAN_IMPORT_TASKS and CAN_DOWNLOAD_PROJECTS require it,
        /// so downloading projects also needs task manage. Only the full, HR-with-project-manager
        /// and admin presets grant it.
        /// </summary>
        public const string CAN_MANAGE_TASKS = "commonTasks@manage";
        /// <summary>
        /// Requires CAN_MANAGE_TASKS, while CAN_EXPORT_TASKS requires only CAN_ACCESS_TASKS. Full,
        /// HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_IMPORT_TASKS = "commonTasks@import";
        /// <summary>
        /// Every preset grants it, view and privacy included, since it needs only task access.
        /// </summary>
        public const string CAN_EXPORT_TASKS = "commonTasks@export";

        /// <summary>
        /// Root of the time-entry area. Manage, restricted edit, upload and report list it
        /// directly, and download reaches it through manage. Every preset grants it.
        /// </summary>
        public const string CAN_ACCESS_TIMEENTRIES = "timeEntries@access";
        /// <summary>
        /// Has no link to CAN_RESTRICTEDEDIT_TIMEENTRIES; neither of the two requires the other.
        /// View and privacy lack it, while edit, full, HR, HR-with-project-manager and admin grant
        /// it together with download.
        /// </summary>
        public const string CAN_MANAGE_TIMEENTRIES = "timeEntries@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_TIMEENTRIES. Every preset, view included, grants it.
        /// </summary>
        public const string CAN_RESTRICTEDEDIT_TIMEENTRIES = "timeEntries@restrictedEdit";
        /// <summary>
        /// Requires CAN_ACCESS_TIMEENTRIES and CAN_ACCESS_SYNC but not manage, which lets view have
        /// upload while download starts at edit. Privacy is the one preset without it.
        /// </summary>
        public const string CAN_UPLOAD_TIMEENTRIES = "timeEntries@upload";
        /// <summary>
        /// Requires CAN_MANAGE_TIMEENTRIES and CAN_ACCESS_SYNC, and through manage also
        /// CAN_ACCESS_TIMEENTRIES two steps away. Edit, full, HR, HR-with-project-manager and admin
        /// grant it.
        /// </summary>
        public const string CAN_DOWNLOAD_TIMEENTRIES = "timeEntries@download";
        /// <summary>
        /// Requires CAN_ACCESS_TIMEENTRIES only. Every preset grants it.
        /// </summary>
        public const string CAN_REPORT_TIMEENTRIES = "timeEntries@report";

        /// <summary>
        /// The constant name is singular, but the area part is "timeAccounts", the same as for
        /// CAN_REPORT_TIMEACCOUNTS. Every preset grants it.
        /// </summary>
        public const string CAN_ACCESS_TIMEACCOUNT = "timeAccounts@access";
        /// <summary>
        /// Requires CAN_ACCESS_TIMEACCOUNT. Full, edit and view lack it; privacy, HR,
        /// HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_REPORT_TIMEACCOUNTS = "timeAccounts@report";

        /// <summary>
        /// Manage, report and anonymous report each require it directly. Every preset grants it.
        /// </summary>
        public const string CAN_ACCESS_SUMMARY = "summary@access";
        /// <summary>
        /// Only HR, HR-with-project-manager and admin grant it. The full preset lacks it, although
        /// it has manage rights in several other areas.
        /// </summary>
        public const string CAN_MANAGE_SUMMARY = "summary@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_SUMMARY. Every preset grants it together with
        /// CAN_REPORT_SUMMARY_ANON.
        /// </summary>
        public const string CAN_REPORT_SUMMARY = "summary@report";
        /// <summary>
        /// Has no link to CAN_REPORT_SUMMARY in the table. Each of the two requires
        /// CAN_ACCESS_SUMMARY on its own, so either can be granted without the other.
        /// </summary>
        public const string CAN_REPORT_SUMMARY_ANON = "summary@reportAnon";

        /// <summary>
        /// Every preset grants it, and every preset also grants CAN_MANAGE_MONTHEND.
        /// </summary>
        public const string CAN_ACCESS_MONTHEND = "monthend@access";
        /// <summary>
        /// Requires CAN_ACCESS_MONTHEND and is the prerequisite of CAN_RESET_MONTHEND. Even view
        /// and privacy grant it, so in this area the presets differ only by reset.
        /// </summary>
        public const string CAN_MANAGE_MONTHEND = "monthend@manage";
        /// <summary>
        /// Requires CAN_MANAGE_MONTHEND, which requires CAN_ACCESS_MONTHEND. Only the admin, HR and
        /// HR-with-project-manager presets include it.
        /// </summary>
        public const string CAN_RESET_MONTHEND = "monthend@reset";

        /// <summary>
        /// Every preset grants it. Only CAN_MANAGE_WORKDAYMODELS requires it.
        /// </summary>
        public const string CAN_ACCESS_WORKDAYMODELS = "workdayModels@access";
        /// <summary>
        /// Requires CAN_ACCESS_WORKDAYMODELS. HR, HR-with-project-manager and admin grant it; full,
        /// edit, view and privacy do not.
        /// </summary>
        public const string CAN_MANAGE_WORKDAYMODELS = "workdayModels@manage";

        /// <summary>
        /// Manage and export require it directly, and import reaches it through manage. Every
        /// preset grants it.
        /// </summary>
        public const string CAN_ACCESS_USERGROUPS = "userGroups@access";
        /// <summary>
        /// Required by CAN_IMPORT_USERGROUPS. The privacy, full, HR and HR-with-project-manager
        /// presets stop at access and export of user groups.
        /// </summary>
        public const string CAN_MANAGE_USERGROUPS = "userGroups@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_USERGROUPS. Privacy, full, HR, HR-with-project-manager and
        /// admin grant it; edit and view do not.
        /// </summary>
        public const string CAN_EXPORT_USERGROUPS = "userGroups@export";
        /// <summary>
        /// Requires CAN_MANAGE_USERGROUPS, so a preset given this right without manage leaves out
        /// its prerequisite.
        /// </summary>
        public const string CAN_IMPORT_USERGROUPS = "userGroups@import";

        /// <summary>
        /// All three other holiday rights, import included, list it directly. Every preset grants
        /// it.
        /// </summary>
        public const string CAN_ACCESS_PUBLICHOLIDAYS = "publicHolidays@access";
        /// <summary>
        /// Nothing in the table requires it, since holiday import goes straight to access. HR,
        /// HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_MANAGE_PUBLICHOLIDAYS = "publicHolidays@manage";
        /// <summary>
        /// Privacy, HR, HR-with-project-manager and admin grant it. Full, edit and view have only
        /// holiday access.
        /// </summary>
        public const string CAN_EXPORT_PUBLICHOLIDAYS = "publicHolidays@export";
        /// <summary>
        /// Unlike the other import rights, which require the area's manage right, this one requires
        /// only CAN_ACCESS_PUBLICHOLIDAYS.
        /// </summary>
        public const string CAN_IMPORT_PUBLICHOLIDAYS = "publicHolidays@import";

        /// <summary>
        /// Every preset grants it together with CAN_MANAGE_TIMEENTRYFILTER.
        /// </summary>
        public const string CAN_ACCESS_TIMEENTRYFILTER = "timeEntryFilter@access";
        /// <summary>
        /// Required by CAN_MANAGE_PUBLICTIMEENTRYFILTER. Its action "manage" differs from the
        /// public variant's "managePublic", so an exact string match treats them as separate
        /// rights.
        /// </summary>
        public const string CAN_MANAGE_TIMEENTRYFILTER = "timeEntryFilter@manage";
        /// <summary>
        /// Requires CAN_MANAGE_TIMEENTRYFILTER, which requires CAN_ACCESS_TIMEENTRYFILTER.
        /// </summary>
        public const string CAN_MANAGE_PUBLICTIMEENTRYFILTER = "timeEntryFilter@managePublic";

        /// <summary>
        /// Root of the user-profile area. Report, manage and export list it directly, and import
        /// reaches it through manage. No userSensitive right requires it, so the two areas are
        /// granted apart. Every preset grants it.
        /// </summary>
        public const string CAN_ACCESS_USERPROFILE = "userProfiles@access";
        /// <summary>
        /// Requires CAN_ACCESS_USERPROFILE. Every preset grants it.
        /// </summary>
        public const string CAN_REPORT_USERPROFILE = "userProfiles@report";
        /// <summary>
        /// HR, HR-with-project-manager and admin grant it; full, edit, view and privacy do not.
        /// </summary>
        public const string CAN_MANAGE_USERPROFILE = "userProfiles@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_USERPROFILE, not manage. Privacy, HR, HR-with-project-manager
        /// and admin grant it.
        /// </summary>
        public const string CAN_EXPORT_USERPROFILE = "userProfiles@export";
        /// <summary>
        /// Requires CAN_MANAGE_USERPROFILE. HR and HR-with-project-manager have that manage right
        /// without this import, yet they keep CAN_IMPORT_USERPROFILE_SENSITIVE.
        /// </summary>
        public const string CAN_IMPORT_USERPROFILE = "userProfiles@import";
        /// <summary>
        /// Has no prerequisite entry and nothing requires it, so the table does not tie it to
        /// CAN_ACCESS_USERPROFILE. Privacy and admin are the presets that have it.
        /// </summary>
        public const string CAN_SEEALL_USERPROFILE = "userProfiles@seeall";

        /// <summary>
        /// The constant names say USERPROFILE_SENSITIVE, but the area part is "userSensitive".
        /// Report, manage and export require it directly, and import goes through manage. Privacy,
        /// HR, HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_ACCESS_USERPROFILE_SENSITIVE = "userSensitive@access";
        /// <summary>
        /// Required by CAN_IMPORT_USERPROFILE_SENSITIVE. HR, HR-with-project-manager and admin
        /// grant it; privacy stops at access, report and export.
        /// </summary>
        public const string CAN_MANAGE_USERPROFILE_SENSITIVE = "userSensitive@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_USERPROFILE_SENSITIVE. It is granted by the same four presets
        /// that grant that access right.
        /// </summary>
        public const string CAN_REPORT_USERPROFILE_SENSITIVE = "userSensitive@report";
        /// <summary>
        /// Requires only access, not manage, so the privacy preset can export in this area without
        /// being able to manage it.
        /// </summary>
        public const string CAN_EXPORT_USERPROFILE_SENSITIVE = "userSensitive@export";
        /// <summary>
        /// Requires CAN_MANAGE_USERPROFILE_SENSITIVE. HR, HR-with-project-manager and admin grant
        /// it.
        /// </summary>
        public const string CAN_IMPORT_USERPROFILE_SENSITIVE = "userSensitive@import";

        /// <summary>
        /// Every preset grants it. Only CAN_MANAGE_PERMISSIONS requires it.
        /// </summary>
        public const string CAN_ACCESS_PERMISSIONS = "permissions@access";
        /// <summary>
        /// Requires CAN_ACCESS_PERMISSIONS. HR, HR-with-project-manager and admin grant it; full,
        /// edit, view and privacy do not.
        /// </summary>
        public const string CAN_MANAGE_PERMISSIONS = "permissions@manage";

        /// <summary>
        /// No dependency links these two. Edit, view and full presets have manage without reset;
        /// the privacy preset has reset without manage.
        /// </summary>
        public const string CAN_MANAGE_PASSWORD = "password@manage";
        /// <summary>
        /// Privacy, HR, HR-with-project-manager and admin grant it. Of these, HR,
        /// HR-with-project-manager and admin also hold CAN_MANAGE_PASSWORD.
        /// </summary>
        public const string CAN_RESET_PASSWORD = "password@reset";

        /// <summary>
        /// The value is the access action of the "mails" area, although the name says send.
        /// </summary>
        public const string CAN_SEND_MAIL = "mails@access";

        /// <summary>
        /// Has no entry and nothing requires it. The table does not tie CAN_MANAGE_LICENSES to it
        /// either.
        /// </summary>
        public const string CAN_ACCESS_LICENSES = "licenses@access";
        /// <summary>
        /// Most manage rights require their area's access right, but the table gives this one no
        /// prerequisite, so nothing there requires CAN_ACCESS_LICENSES alongside it.
        /// </summary>
        public const string CAN_MANAGE_LICENSES = "licenses@manage";

        /// <summary>
        /// These three export rights each form their own area and have no entry in
        /// PermissionDependencies. None of them requires CAN_ACCESS_SALARY_EXPORT.
        /// </summary>
        public const string CAN_EXPORT_SALARY = "salary@export";
        /// <summary>
        /// HR, HR-with-project-manager and admin grant all three of these export rights together,
        /// and no other preset has any of them.
        /// </summary>
        public const string CAN_EXPORT_INSOFTWARE = "inSoftware@export";
        /// <summary>
        /// Its area part appears in no other identifier, so this area has only an export action.
        /// </summary>
        public const string CAN_EXPORT_DIAMANTSOFTWARE = "diamantSoftware@export";
        /// <summary>
        /// The salaryExport area is separate from the salary area, and its manage right is the only
        /// right that requires this access right. Privacy, HR, HR-with-project-manager and admin
        /// grant it.
        /// </summary>
        public const string CAN_ACCESS_SALARY_EXPORT = "salaryExport@access";
        /// <summary>
        /// Most report rights require their area's access right, but this one does not. Privacy,
        /// HR, HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_REPORT_SALARY_EXPORT = "salaryExport@report";
        /// <summary>
        /// Requires CAN_ACCESS_SALARY_EXPORT. Privacy has access and report but not this right; HR,
        /// HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_MANAGE_SALARY_EXPORT = "salaryExport@manage";

        /// <summary>
        /// Has only this single action: no right requires it and it requires none.
        /// </summary>
        public const string CAN_ACCESS_LASTUPDATE = "lastUpdate@access";

        /// <summary>
        /// The attendance area has only this report action, with no access right and no table
        /// entry. Every preset grants it.
        /// </summary>
        public const string CAN_REPORT_ATTENDANCE = "attendance@report";

        /// <summary>
        /// Manage and report each require it directly. Privacy and admin are the only presets with
        /// any DSGVO right, and both grant all three.
        /// </summary>
        public const string CAN_ACCESS_DSGVO = "dsgvo@access";
        /// <summary>
        /// Requires only CAN_ACCESS_DSGVO, and no right requires it.
        /// </summary>
        public const string CAN_MANAGE_DSGVO = "dsgvo@manage";
        /// <summary>
        /// Requires CAN_ACCESS_DSGVO, not manage.
        /// </summary>
        public const string CAN_REPORT_DSGVO = "dsgvo@report";

        /// <summary>
        /// Every preset grants it together with CAN_REPORT_CUSTOMFIELDS.
        /// </summary>
        public const string CAN_ACCESS_CUSTOMFIELDS = "customFields@access";
        /// <summary>
        /// Requires CAN_ACCESS_CUSTOMFIELDS. Nothing requires it, since the custom-field area has
        /// no import or export action.
        /// </summary>
        public const string CAN_MANAGE_CUSTOMFIELDS = "customFields@manage";
        /// <summary>
        /// Requires only CAN_ACCESS_CUSTOMFIELDS, which lets view report here without manage.
        /// </summary>
        public const string CAN_REPORT_CUSTOMFIELDS = "customFields@report";

        /// <summary>
        /// The documentStore area is separate from the "document" area; no table entry links one to
        /// the other. Every preset grants this access right.
        /// </summary>
        public const string CAN_ACCESS_DOCUMENTSTORE = "documentStore@access";
        /// <summary>
        /// Requires CAN_ACCESS_DOCUMENTSTORE, and no right requires it.
        /// </summary>
        public const string CAN_MANAGE_DOCUMENTSTORE = "documentStore@manage";

        /// <summary>
        /// The area part is the singular "document". Upload and manage each require it directly.
        /// Every preset grants it.
        /// </summary>
        public const string CAN_ACCESS_DOCUMENTS = "document@access";
        /// <summary>
        /// Requires only access, so upload does not need manage. Every preset grants it.
        /// </summary>
        public const string CAN_UPLOAD_DOCUMENTS = "document@upload";
        /// <summary>
        /// Upload does not require it. HR, HR-with-project-manager and admin grant it.
        /// </summary>
        public const string CAN_MANAGE_DOCUMENTS = "document@manage";

        /// <summary>
        /// Every preset grants it. Only CAN_MANAGE_LEGALHOLD requires it.
        /// </summary>
        public const string CAN_ACCESS_LEGALHOLD = "legalhold@access";
        /// <summary>
        /// Requires CAN_ACCESS_LEGALHOLD. HR, HR-with-project-manager and admin grant it; privacy,
        /// full, edit and view have legal-hold access only.
        /// </summary>
        public const string CAN_MANAGE_LEGALHOLD = "legalhold@manage";

        /// <summary>
        /// Maps a right to the rights it directly requires. A right with no entry here, such as
        /// CAN_REPORT_PROJECTS, CAN_MANAGE_LICENSES or CAN_REPORT_SALARY_EXPORT, has no
        /// prerequisites. A required right can itself be a key, so requirements form chains. For
        /// example, CAN_IMPORT_PROJECTS_MONETARY needs CAN_MANAGE_PROJECTS_MONETARY, which needs
        /// CAN_MANAGE_PROJECTS, which needs CAN_ACCESS_PROJECTS: three steps. No chain in the table
        /// leads back to its start. The collection initializer calls Add, so a key listed twice
        /// throws when a Permissions instance is constructed. This is an instance field, so each
        /// new Permissions builds its own copy.
        /// </summary>
        internal readonly Dictionary<string, string[]> PermissionDependencies = new Dictionary<string, string[]> {
            {
                CAN_ACCESS_LOGGING, new[] {
                    CAN_ACCESS_TASKS,
                    CAN_ACCESS_PROJECTS
                }
            }, {
                CAN_MANAGE_LOGGING, new[] {
                    CAN_ACCESS_LOGGING
                }
            }, {
                CAN_CHANGE_LOGGING, new[] {
                    CAN_ACCESS_LOGGING
                }
            }, {
                CAN_MANAGE_TASKS, new[] {
                    CAN_ACCESS_TASKS
                }
            }, {
                CAN_EXPORT_TASKS, new[] {
                    CAN_ACCESS_TASKS
                }
            }, {
                CAN_IMPORT_TASKS, new[] {
                    CAN_MANAGE_TASKS
                }
            }, {
                CAN_MANAGE_CUSTOMERS, new[] {
                    CAN_ACCESS_CUSTOMERS
                }
            }, {
                CAN_EXPORT_CUSTOMERS, new[] {
                    CAN_ACCESS_CUSTOMERS
                }
            }, {
                CAN_REPORT_CUSTOMERS, new[] {
                    CAN_ACCESS_CUSTOMERS
                }
            }, {
                CAN_IMPORT_CUSTOMERS, new[] {
                    CAN_MANAGE_CUSTOMERS
                }
            }, {
                CAN_MANAGE_PROJECTS, new[] {
                    CAN_ACCESS_PROJECTS
                }
            }, {
                CAN_DOWNLOAD_PROJECTS, new[] {
                    CAN_MANAGE_PROJECTS,
                    CAN_MANAGE_TASKS,
                    CAN_ACCESS_SYNC
                }
            }, {
                CAN_UPLOAD_PROJECTS, new[] {
                    CAN_ACCESS_PROJECTS,
                    CAN_ACCESS_SYNC
                }
            }, {
                CAN_ACCESS_PROJECTS_MONETARY, new[] {
                    CAN_ACCESS_PROJECTS
                }
            }, {
                CAN_MANAGE_PROJECTS_MONETARY, new[] {
                    CAN_MANAGE_PROJECTS
                }
            }, {
                CAN_EXPORT_PROJECTS, new[] {
                    CAN_ACCESS_PROJECTS
                }
            }, {
                CAN_EXPORT_PROJECTS_MONETARY, new[] {
                    CAN_ACCESS_PROJECTS_MONETARY
                }
            }, {
                CAN_IMPORT_PROJECTS, new[] {
                    CAN_MANAGE_PROJECTS
                }
            }, {
                CAN_IMPORT_PROJECTS_MONETARY, new[] {
                    CAN_MANAGE_PROJECTS_MONETARY
                }
            }, {
                CAN_MANAGE_TIMEENTRIES, new[] {
                    CAN_ACCESS_TIMEENTRIES
                }
            }, {
                CAN_RESTRICTEDEDIT_TIMEENTRIES, new[] {
                    CAN_ACCESS_TIMEENTRIES
                }
            }, {
                CAN_DOWNLOAD_TIMEENTRIES, new[] {
                    CAN_MANAGE_TIMEENTRIES,
                    CAN_ACCESS_SYNC
                }
            }, {
                CAN_UPLOAD_TIMEENTRIES, new[] {
                    CAN_ACCESS_TIMEENTRIES,
                    CAN_ACCESS_SYNC
                }
            }, {
                CAN_REPORT_TIMEENTRIES, new[] {
                    CAN_ACCESS_TIMEENTRIES
                }
            }, {
                CAN_REPORT_TIMEACCOUNTS, new[] {
                    CAN_ACCESS_TIMEACCOUNT
                }
            }, {
                CAN_MANAGE_SUMMARY, new[] {
                    CAN_ACCESS_SUMMARY
                }
            }, {
                CAN_REPORT_SUMMARY, new[] {
                    CAN_ACCESS_SUMMARY
                }
            }, {
                CAN_REPORT_SUMMARY_ANON, new[] {
                    CAN_ACCESS_SUMMARY
                }
            }, {
                CAN_MANAGE_MONTHEND, new[] {
                    CAN_ACCESS_MONTHEND
                }
            }, {
                CAN_RESET_MONTHEND, new[] {
                    CAN_MANAGE_MONTHEND
                }
            }, {
                CAN_MANAGE_USERGROUPS, new[] {
                    CAN_ACCESS_USERGROUPS
                }
            }, {
                CAN_EXPORT_USERGROUPS, new[] {
                    CAN_ACCESS_USERGROUPS
                }
            }, {
                CAN_IMPORT_USERGROUPS, new[] {
                    CAN_MANAGE_USERGROUPS
                }
            }, {
                CAN_MANAGE_PUBLICHOLIDAYS, new[] {
                    CAN_ACCESS_PUBLICHOLIDAYS
                }
            }, {
                CAN_EXPORT_PUBLICHOLIDAYS, new[] {
                    CAN_ACCESS_PUBLICHOLIDAYS
                }
            }, {
                CAN_IMPORT_PUBLICHOLIDAYS, new[] {
                    CAN_ACCESS_PUBLICHOLIDAYS
                }
            }, {
                CAN_MANAGE_TIMEENTRYFILTER, new[] {
                    CAN_ACCESS_TIMEENTRYFILTER
                }
            }, {
                CAN_MANAGE_PUBLICTIMEENTRYFILTER, new[] {
                    CAN_MANAGE_TIMEENTRYFILTER
                }
            }, {
                CAN_REPORT_USERPROFILE, new[] {
                    CAN_ACCESS_USERPROFILE
                }
            }, {
                CAN_MANAGE_USERPROFILE, new[] {
                    CAN_ACCESS_USERPROFILE
                }
            }, {
                CAN_EXPORT_USERPROFILE, new[] {
                    CAN_ACCESS_USERPROFILE
                }
            }, {
                CAN_IMPORT_USERPROFILE, new[] {
                    CAN_MANAGE_USERPROFILE
                }
            }, {
                CAN_REPORT_USERPROFILE_SENSITIVE, new[] {
                    CAN_ACCESS_USERPROFILE_SENSITIVE
                }
            }, {
                CAN_MANAGE_USERPROFILE_SENSITIVE, new[] {
                    CAN_ACCESS_USERPROFILE_SENSITIVE
                }
            }, {
                CAN_EXPORT_USERPROFILE_SENSITIVE, new[] {
                    CAN_ACCESS_USERPROFILE_SENSITIVE
                }
            }, {
                CAN_IMPORT_USERPROFILE_SENSITIVE, new[] {
                    CAN_MANAGE_USERPROFILE_SENSITIVE
                }
            }, {
                CAN_MANAGE_WORKDAYMODELS, new[] {
                    CAN_ACCESS_WORKDAYMODELS
                }
            }, {
                CAN_MANAGE_PERMISSIONS, new[] {
                    CAN_ACCESS_PERMISSIONS
                }
            }, {
                CAN_MANAGE_DSGVO, new[] {
                    CAN_ACCESS_DSGVO
                }
            }, {
                CAN_REPORT_DSGVO, new[] {
                    CAN_ACCESS_DSGVO
                }
            }, {
                CAN_MANAGE_CUSTOMFIELDS, new[] {
                    CAN_ACCESS_CUSTOMFIELDS
                }
            }, {
                CAN_REPORT_CUSTOMFIELDS, new[] {
                    CAN_ACCESS_CUSTOMFIELDS
                }
            }, {
                CAN_MANAGE_SALARY_EXPORT, new[] {
                    CAN_ACCESS_SALARY_EXPORT
                }
            }, {
                CAN_MANAGE_DOCUMENTSTORE, new[] {
                    CAN_ACCESS_DOCUMENTSTORE
                }
            }, {
                CAN_MANAGE_DOCUMENTS, new[] {
                    CAN_ACCESS_DOCUMENTS
                }
            }, {
                CAN_UPLOAD_DOCUMENTS, new[] {
                    CAN_ACCESS_DOCUMENTS
                }
            }, {
                CAN_MANAGE_LEGALHOLD, new[] {
                    CAN_ACCESS_LEGALHOLD
                }
            }
        };

        /// <summary>
        /// Preset for the privacy officer. It reads, reports and exports across nearly every area.
        /// Its only manage rights are CAN_MANAGE_MONTHEND, CAN_MANAGE_TIMEENTRYFILTER and
        /// CAN_MANAGE_DSGVO, and it has no import rights. Apart from ImportantAdminRights, it is
        /// the only preset with CAN_SEEALL_PROJECTS, CAN_SEEALL_USERPROFILE, CAN_ACCESS_LICENSES
        /// and CAN_ACCESS_LASTUPDATE. It has CAN_RESET_PASSWORD without CAN_MANAGE_PASSWORD.
        /// </summary>
        public static readonly string[] ImportantPrivacyOfficeRights = new[] {
            CAN_LOGON,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_SEEALL_PROJECTS,
            CAN_ACCESS_PROJECTS,
            CAN_REPORT_PROJECTS,
            CAN_EXPORT_PROJECTS,
            CAN_ACCESS_PROJECTS_MONETARY,
            CAN_EXPORT_PROJECTS_MONETARY,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_REPORT_TIMEACCOUNTS,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_EXPORT_CUSTOMERS,
            CAN_REPORT_CUSTOMERS,
            CAN_ACCESS_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_EXPORT_USERGROUPS,
            CAN_ACCESS_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_EXPORT_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_SEEALL_USERPROFILE,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_EXPORT_USERPROFILE,
            CAN_ACCESS_USERPROFILE_SENSITIVE,
            CAN_REPORT_USERPROFILE_SENSITIVE,
            CAN_EXPORT_USERPROFILE_SENSITIVE,
            CAN_RESET_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_ACCESS_LICENSES,
            CAN_ACCESS_LASTUPDATE,
            CAN_ACCESS_DSGVO,
            CAN_MANAGE_DSGVO,
            CAN_REPORT_DSGVO,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_ACCESS_SALARY_EXPORT,
            CAN_REPORT_SALARY_EXPORT,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };

        /// <summary>
        /// Preset for administrators. It lists every identifier defined in this class, 95 in all,
        /// so a new identifier is in no preset, this one included, until added by hand. It is the
        /// only preset with CAN_ADMINISTRATE, CAN_MANAGE_LICENSES, CAN_MANAGE_USERGROUPS,
        /// CAN_IMPORT_USERGROUPS, CAN_IMPORT_USERPROFILE, CAN_MANAGE_CUSTOMFIELDS,
        /// CAN_MANAGE_DOCUMENTSTORE, CAN_MANAGE_PROJECTS_MONETARY and CAN_IMPORT_PROJECTS_MONETARY.
        /// </summary>
        public static readonly string[] ImportantAdminRights = new[] {
            CAN_LOGON,
            CAN_SWITCH_IDENTITY,
            CAN_ADMINISTRATE,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_SEEALL_PROJECTS,
            CAN_ACCESS_PROJECTS,
            CAN_MANAGE_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_DOWNLOAD_PROJECTS,
            CAN_REPORT_PROJECTS,
            CAN_EXPORT_PROJECTS,
            CAN_IMPORT_PROJECTS,
            CAN_ACCESS_PROJECTS_MONETARY,
            CAN_MANAGE_PROJECTS_MONETARY,
            CAN_EXPORT_PROJECTS_MONETARY,
            CAN_IMPORT_PROJECTS_MONETARY,
            CAN_MANAGE_TASKS,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_IMPORT_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_REPORT_TIMEACCOUNTS,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_MANAGE_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_RESET_MONTHEND,
            CAN_MANAGE_CUSTOMERS,
            CAN_EXPORT_CUSTOMERS,
            CAN_IMPORT_CUSTOMERS,
            CAN_ACCESS_CUSTOMERS,
            CAN_REPORT_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_MANAGE_WORKDAYMODELS,
            CAN_MANAGE_USERGROUPS,
            CAN_EXPORT_USERGROUPS,
            CAN_IMPORT_USERGROUPS,
            CAN_ACCESS_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_MANAGE_PUBLICHOLIDAYS,
            CAN_EXPORT_PUBLICHOLIDAYS,
            CAN_IMPORT_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_MANAGE_PUBLICTIMEENTRYFILTER,
            CAN_SEEALL_USERPROFILE,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_MANAGE_USERPROFILE,
            CAN_EXPORT_USERPROFILE,
            CAN_IMPORT_USERPROFILE,
            CAN_ACCESS_USERPROFILE_SENSITIVE,
            CAN_REPORT_USERPROFILE_SENSITIVE,
            CAN_MANAGE_USERPROFILE_SENSITIVE,
            CAN_EXPORT_USERPROFILE_SENSITIVE,
            CAN_IMPORT_USERPROFILE_SENSITIVE,
            CAN_MANAGE_PASSWORD,
            CAN_RESET_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_MANAGE_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_ACCESS_LICENSES,
            CAN_MANAGE_LICENSES,
            CAN_ACCESS_LASTUPDATE,
            CAN_EXPORT_SALARY,
            CAN_EXPORT_INSOFTWARE,
            CAN_EXPORT_DIAMANTSOFTWARE,
            CAN_ACCESS_DSGVO,
            CAN_MANAGE_DSGVO,
            CAN_REPORT_DSGVO,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_MANAGE_CUSTOMFIELDS,
            CAN_ACCESS_SALARY_EXPORT,
            CAN_REPORT_SALARY_EXPORT,
            CAN_MANAGE_SALARY_EXPORT,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_MANAGE_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_MANAGE_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_MANAGE_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };

        /// <summary>
        /// Preset for human resources. Compared with ImportantAdminRights, it leaves out
        /// CAN_ADMINISTRATE, both see-all rights, licenses, last update, all DSGVO and monetary
        /// rights, and user-group manage and import. It also drops user-profile import and
        /// custom-field and document-store manage. Of projects it keeps access, upload and export;
        /// of tasks, access and export. It keeps every user-sensitive, salary and permission right.
        /// </summary>
        public static readonly string[] ImportantHumanResourceRights = new[] {
            CAN_LOGON,
            CAN_SWITCH_IDENTITY,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_EXPORT_PROJECTS,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_REPORT_TIMEACCOUNTS,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_MANAGE_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_RESET_MONTHEND,
            CAN_MANAGE_CUSTOMERS,
            CAN_EXPORT_CUSTOMERS,
            CAN_IMPORT_CUSTOMERS,
            CAN_ACCESS_CUSTOMERS,
            CAN_REPORT_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_MANAGE_WORKDAYMODELS,
            CAN_EXPORT_USERGROUPS,
            CAN_ACCESS_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_MANAGE_PUBLICHOLIDAYS,
            CAN_EXPORT_PUBLICHOLIDAYS,
            CAN_IMPORT_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_MANAGE_PUBLICTIMEENTRYFILTER,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_MANAGE_USERPROFILE,
            CAN_EXPORT_USERPROFILE,
            CAN_ACCESS_USERPROFILE_SENSITIVE,
            CAN_REPORT_USERPROFILE_SENSITIVE,
            CAN_MANAGE_USERPROFILE_SENSITIVE,
            CAN_EXPORT_USERPROFILE_SENSITIVE,
            CAN_IMPORT_USERPROFILE_SENSITIVE,
            CAN_MANAGE_PASSWORD,
            CAN_RESET_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_MANAGE_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_EXPORT_SALARY,
            CAN_EXPORT_INSOFTWARE,
            CAN_EXPORT_DIAMANTSOFTWARE,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_ACCESS_SALARY_EXPORT,
            CAN_REPORT_SALARY_EXPORT,
            CAN_MANAGE_SALARY_EXPORT,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_MANAGE_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_MANAGE_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };

        /// <summary>
        /// Holds exactly the rights of ImportantHumanResourceRights plus eight project rights:
        /// CAN_MANAGE_PROJECTS, CAN_DOWNLOAD_PROJECTS, CAN_REPORT_PROJECTS, CAN_IMPORT_PROJECTS,
        /// CAN_ACCESS_PROJECTS_MONETARY, CAN_EXPORT_PROJECTS_MONETARY, CAN_MANAGE_TASKS and
        /// CAN_IMPORT_TASKS. That makes 79 entries against 71. Managing and importing monetary data
        /// stays with ImportantAdminRights.
        /// </summary>
        public static readonly string[] ImportantHumanResourceAndProjectManagerRights = new[] {
            CAN_LOGON,
            CAN_SWITCH_IDENTITY,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_MANAGE_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_DOWNLOAD_PROJECTS,
            CAN_REPORT_PROJECTS,
            CAN_ACCESS_PROJECTS_MONETARY,
            CAN_EXPORT_PROJECTS,
            CAN_IMPORT_PROJECTS,
            CAN_EXPORT_PROJECTS_MONETARY,
            CAN_MANAGE_TASKS,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_IMPORT_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_REPORT_TIMEACCOUNTS,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_MANAGE_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_RESET_MONTHEND,
            CAN_MANAGE_CUSTOMERS,
            CAN_EXPORT_CUSTOMERS,
            CAN_IMPORT_CUSTOMERS,
            CAN_ACCESS_CUSTOMERS,
            CAN_REPORT_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_MANAGE_WORKDAYMODELS,
            CAN_EXPORT_USERGROUPS,
            CAN_ACCESS_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_MANAGE_PUBLICHOLIDAYS,
            CAN_EXPORT_PUBLICHOLIDAYS,
            CAN_IMPORT_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_MANAGE_PUBLICTIMEENTRYFILTER,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_MANAGE_USERPROFILE,
            CAN_EXPORT_USERPROFILE,
            CAN_ACCESS_USERPROFILE_SENSITIVE,
            CAN_REPORT_USERPROFILE_SENSITIVE,
            CAN_MANAGE_USERPROFILE_SENSITIVE,
            CAN_EXPORT_USERPROFILE_SENSITIVE,
            CAN_IMPORT_USERPROFILE_SENSITIVE,
            CAN_MANAGE_PASSWORD,
            CAN_RESET_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_MANAGE_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_EXPORT_SALARY,
            CAN_EXPORT_INSOFTWARE,
            CAN_EXPORT_DIAMANTSOFTWARE,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_ACCESS_SALARY_EXPORT,
            CAN_REPORT_SALARY_EXPORT,
            CAN_MANAGE_SALARY_EXPORT,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_MANAGE_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_MANAGE_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };

        /// <summary>
        /// Holds exactly the rights of ImportantEditRights plus 13 more: CAN_SWITCH_IDENTITY,
        /// project manage, download, report and import, task manage and import, customer manage,
        /// export, import and report, CAN_EXPORT_USERGROUPS and CAN_MANAGE_PUBLICTIMEENTRYFILTER.
        /// It still has no monetary, user-sensitive, salary, DSGVO or permission-manage right.
        /// </summary>
        public static readonly string[] ImportantFullRights = new[] {
            CAN_LOGON,
            CAN_SWITCH_IDENTITY,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_MANAGE_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_DOWNLOAD_PROJECTS,
            CAN_REPORT_PROJECTS,
            CAN_EXPORT_PROJECTS,
            CAN_IMPORT_PROJECTS,
            CAN_MANAGE_TASKS,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_IMPORT_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_MANAGE_CUSTOMERS,
            CAN_EXPORT_CUSTOMERS,
            CAN_IMPORT_CUSTOMERS,
            CAN_ACCESS_CUSTOMERS,
            CAN_REPORT_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_ACCESS_USERGROUPS,
            CAN_EXPORT_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_MANAGE_PUBLICTIMEENTRYFILTER,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_MANAGE_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };

        /// <summary>
        /// Holds exactly the rights of ImportantViewRights plus CAN_MANAGE_LOGGING,
        /// CAN_CHANGE_LOGGING, CAN_MANAGE_TIMEENTRIES and CAN_DOWNLOAD_TIMEENTRIES.
        /// </summary>
        public static readonly string[] ImportantEditRights = new[] {
            CAN_LOGON,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_MANAGE_LOGGING,
            CAN_CHANGE_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_EXPORT_PROJECTS,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_MANAGE_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_ACCESS_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_DOWNLOAD_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_ACCESS_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_ACCESS_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_MANAGE_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };

        /// <summary>
        /// Preset for viewers. It is not read-only: it grants uploads of projects, time entries and
        /// documents, restricted time-entry editing, CAN_MANAGE_MONTHEND,
        /// CAN_MANAGE_TIMEENTRYFILTER and CAN_MANAGE_PASSWORD.
        /// </summary>
        public static readonly string[] ImportantViewRights = new[] {
            CAN_LOGON,
            CAN_ACCESS_SYNC,
            CAN_ACCESS_LOGGING,
            CAN_ACCESS_PROJECTS,
            CAN_UPLOAD_PROJECTS,
            CAN_EXPORT_PROJECTS,
            CAN_ACCESS_TASKS,
            CAN_EXPORT_TASKS,
            CAN_ACCESS_TIMEENTRIES,
            CAN_RESTRICTEDEDIT_TIMEENTRIES,
            CAN_UPLOAD_TIMEENTRIES,
            CAN_REPORT_TIMEENTRIES,
            CAN_ACCESS_TIMEACCOUNT,
            CAN_ACCESS_SUMMARY,
            CAN_REPORT_SUMMARY,
            CAN_REPORT_SUMMARY_ANON,
            CAN_ACCESS_MONTHEND,
            CAN_MANAGE_MONTHEND,
            CAN_ACCESS_CUSTOMERS,
            CAN_ACCESS_WORKDAYMODELS,
            CAN_ACCESS_USERGROUPS,
            CAN_ACCESS_PUBLICHOLIDAYS,
            CAN_ACCESS_TIMEENTRYFILTER,
            CAN_MANAGE_TIMEENTRYFILTER,
            CAN_ACCESS_USERPROFILE,
            CAN_REPORT_USERPROFILE,
            CAN_MANAGE_PASSWORD,
            CAN_ACCESS_PERMISSIONS,
            CAN_SEND_MAIL,
            CAN_ACCESS_CUSTOMFIELDS,
            CAN_REPORT_CUSTOMFIELDS,
            CAN_ACCESS_DOCUMENTSTORE,
            CAN_ACCESS_DOCUMENTS,
            CAN_UPLOAD_DOCUMENTS,
            CAN_ACCESS_LEGALHOLD,
            CAN_REPORT_ATTENDANCE
        };
    }
}
