/*
 * Command-line front end for time logging: it starts, pauses, ends, commits or cancels live
 * logging, prints the current logging state, imports time entries from a CSV file, and
 * recalculates every user's summaries. Main initialises the factories, builds Program, and passes
 * the raw arguments to ParseParameters. The constructor registers each argument setter and each
 * command handler with the CommandLine base under a name. Setters only store values in fields.
 * Every command handler first calls ValidateConnection, which turns those fields into an
 * authenticated principal, an optional impersonated identity, a license check and a resolved
 * project and task, then acts on the id from GetUserId.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.IO;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Locale.Core;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;
using TellaLin.Xtras;

namespace TpCommand
{
	class Program: CommandLine
	{
		// ReSharper disable once InconsistentNaming
		enum Resources
		{
			/// <summary>
			/// Each member is a key passed with this to reader.GetRegisteredString; the Help_
			/// members give the help texts registered in the constructor, the rest are console
			/// messages and format strings.
			/// </summary>
			Help_ShowHelp,
			Help_SetUser,
			Help_SetPassword,
			Help_SetIdentity,
			Help_SetProject,
			Help_SetDescription,
			Help_StartTimeRecording,
			Help_EndTimeRecording,
			Help_StartBreakTime,
			Help_CommitWork,
			Help_CancelTimeRecording,
			Help_OutputLoggingstate,
			Help_SetTask,
			Help_CsvImport,
			Help_File,
			Help_SetImportMode,
			Help_SetEncoding,
			NoDefaultDatabase,
			PasswordFailure,
			ProjectNotFound,
			NoActiveTimeEntry,
			OutputLoggingstate,
			CommitWork,
			StartBreakTime,
			EndTimeRecording,
			StartTimeRecording,
			For,
			At,
			UsingProject,
			WithDescription,
			CancelTimeRecording,
			SubTitle,
			OutputLoggingstateBreak,
			TaskNotFound,
			WrongImportMode,
			MissingImportFile,
			ImportFile,
			ReadFile,
			TestLicense
		}
		#region Applilcation Parameter Values.

		/// <summary>
		/// Logon name from the principal argument; when it is absent, ValidateConnection fills it
		/// with the GUI provider's logon name, so messages printed after validation have a name.
		/// </summary>
		private string principal;
		private string identity;
		/// <summary>
		/// Compared as an MD5 hash in ValidateConnection, and only when the principal user has a
		/// stored hash.
		/// </summary>
		private string password;
		/// <summary>
		/// Static, so the test-license reminder in CheckLicense is shown at most once per process.
		/// </summary>
		private static bool licenseExpiredShowed;
		private string projectName;
		private IProject project;
		private string description;
		private string file;
		/// <summary>
		/// Code page name handed to Encoding.GetEncoding when the import file is read; the encoding
		/// argument replaces it.
		/// </summary>
		private string encoding = "windows-1250";
		/// <summary>
		/// Set by SetImportMode; keeps the enum's default value when no importmode argument is
		/// given.
		/// </summary>
		private ImportMode importMode;
		private string taskName;
		/// <summary>
		/// Stays null when no task argument is given, and StartTimeRecording then passes Guid.Empty
		/// as the task id.
		/// </summary>
		private ITask task;
		private IUser principalUser;
		private IUser identityUser;

		#endregion

		#region Application Services.

		private readonly ITellaLinConnection connection;
		/// <summary>
		/// These initializers read the factories, so Main must call Factory.Init and
		/// ClientFactory.InitBindings before it constructs Program.
		/// </summary>
		private readonly IGalreTroGuiProvider clientProvider = ClientFactory.GalreTroGuiProvider;
		private readonly IUserService userService = Factory.UserService;
		private readonly IProjectService projectService = Factory.ProjectService;
		private readonly ITimeEntryService timeEntryService = Factory.TimeEntryService;
		private readonly ITimeEntryLoggingService loggingService = Factory.TimeEntryLoggingService;
		private readonly ISummaryService summaryService = Factory.SummaryService;
		private readonly ReadLocalization reader = Localization.Singleton.GetReader("TpCommand");

		#endregion

		private Program()
		{
			// The default connection is only checked for a known database type later, in
			// ValidateConnection, so help can be shown without a working database.
			connection = clientProvider.GetDefaultConnection();
			// Help resources may contain literal backslash-n and backslash-t sequences; Unpack
			// turns them into real line breaks and tabs before registration.
			AddCommand("?", ShowHelp, Unpack(reader.GetRegisteredString(this, Resources.Help_ShowHelp)));
			AddArgument("principal", SetUser, Unpack(reader.GetRegisteredString(this, Resources.Help_SetUser)));
			AddArgument("pwd", SetPassword, Unpack(reader.GetRegisteredString(this, Resources.Help_SetPassword)));
			AddArgument("identity", SetIdentity, Unpack(reader.GetRegisteredString(this, Resources.Help_SetIdentity)));
			AddArgument("project", SetProject, Unpack(reader.GetRegisteredString(this, Resources.Help_SetProject)));
			AddArgument("task", SetTask, Unpack(reader.GetRegisteredString(this, Resources.Help_SetTask)));
			AddArgument("desc", SetDescription, Unpack(reader.GetRegisteredString(this, Resources.Help_SetDescription)));

			AddCommand("start", StartTimeRecording, Unpack(reader.GetRegisteredString(this, Resources.Help_StartTimeRecording)));
			AddCommand("end", EndTimeRecording, Unpack(reader.GetRegisteredString(this, Resources.Help_EndTimeRecording)));
			AddCommand("break", StartBreakTime, Unpack(reader.GetRegisteredString(this, Resources.Help_StartBreakTime)));
			AddCommand("commit", CommitWork, Unpack(reader.GetRegisteredString(this, Resources.Help_CommitWork)));
			AddCommand("cancel", CancelTimeRecording, Unpack(reader.GetRegisteredString(this, Resources.Help_CancelTimeRecording)));
			AddCommand("state", OutputLoggingstate, Unpack(reader.GetRegisteredString(this, Resources.Help_OutputLoggingstate)));

			AddArgument("file", SetFile, Unpack(reader.GetRegisteredString(this, Resources.Help_File)));
			AddArgument("importmode", SetImportMode, Unpack(reader.GetRegisteredString(this, Resources.Help_SetImportMode)));
			AddArgument("encoding", SetEncoding, Unpack(reader.GetRegisteredString(this, Resources.Help_SetEncoding)));

			AddCommand("csvimport", ImportCsvFile, Unpack(reader.GetRegisteredString(this, Resources.Help_CsvImport)));
			// This help text is a fixed literal, not a localized resource.
			AddCommand("recalcAll", RecalculateAll, "Neuberechnen aller Mitarbeiterprofile");
		}
		/// <summary>
		/// Requires the core@administrate role after validation, then recalculates all summaries of
		/// each authorized user account, one user at a time.
		/// </summary>
		void RecalculateAll()
		{
			ValidateConnection();
			if (!Thread.CurrentPrincipal.IsInRole("core@administrate"))
				throw new NoSufficientRightsException();

			foreach (IUser user in userService.SearchAuthorizedUsers(connection, new UserSearchStub { UserAccountType = UserAccountType.UserAccount }))
			{
				Console.WriteLine("Neuberechnen der Daten für: " + user.SaveAsName);
				try
				{
					// A failure for one user is printed and the loop goes on with the next user,
					// so one bad profile does not stop the rest.
					summaryService.ReCalculateAllSummaries(connection, new List<Guid> { user.Id }, null, true);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.Message);
				}
			}
		}

		/// <summary>
		/// Example: the stored text "a\nb" with a literal backslash becomes "a", a line break, then
		/// "b"; the same is done for tabs.
		/// </summary>
		static string Unpack(string registeredString)
		{
			return registeredString.Replace(@"\n", "\n").Replace(@"\t", "\t");
		}

		/// <summary>
		/// Shared setup for every command: it checks the database, resolves and authenticates the
		/// principal, optionally switches identity, checks the license and rights, then resolves
		/// the project and task. It throws on the first failed step.
		/// </summary>
		private void ValidateConnection()
		{
			// An Unknown database type means no default database is set up, and nothing after this
			// can work, so this check comes first.
			if (connection.TpDatabaseType == TpDatabaseType.Unknown)
				throw new NotSupportedException(reader.GetRegisteredString(this, Resources.NoDefaultDatabase));

			// Setup authorization.
			if (principal != null)
			{
				// EvaluateUserId maps the given logon name to an id; a null user from LoadUser
				// means the name is unknown.
				principalUser = userService.LoadUser(connection, userService.EvaluateUserId(connection, principal));
				if (principalUser == null)
					throw new UserNotFoundException(principal);
			}
			else
			{
				// Without a principal argument, the operating-system logon name is used, both for
				// messages and for initialising the principal below.
				principal = ClientFactory.GalreTroGuiProvider.GetLogonName();
			}

			if (principalUser != null)
			{
				ApplicationHelper.InitTellaLinPrincipal(connection, principalUser);
			}
			else
			{
				// Without a loaded user, the principal is initialised from the logon name and the
				// product line kept in the registry settings.
				IRegGalreTroSettings regSettings = ClientFactory.GalreTroGuiProvider.LoadRegGalreTroSettings();
				ApplicationHelper.InitTellaLinPrincipal(connection, ClientFactory.GalreTroGuiProvider.GetLogonName(), regSettings.ProductLine);
			}

			//Word of Wisdom: Principal hat nach dem Initiieren nie null zu sein, deshalb wird auch betriebssystemseitig geladener principalUser benötigt
			principalUser = principalUser ?? userService.LoadUser(connection, ApplicationHelper.Principal.Value);
			// Users without a stored hash pass whatever pwd holds; users with one must supply a
			// password whose hash matches.
			if (!string.IsNullOrEmpty(principalUser.Md5PassHash) && Md5Crypt.ComputeHash(password) != principalUser.Md5PassHash)
				throw new NotSupportedException(string.Format(reader.GetRegisteredString(this, Resources.PasswordFailure), principalUser.LogonName));

			// Impersonation needs the core@switchIdentity role on the principal, and the target
			// must be found by the search below.
			if (identity != null)
			{
				// If we are to simulate an user we need a principal with rights.
				if (!Thread.CurrentPrincipal.IsInRole("core@switchIdentity"))
					throw new NoSufficientRightsException();

				// And an existing user.
				UserSearchStub searchStub = Thread.CurrentPrincipal.IsInRole("core@administrate") ?
						new UserSearchStub() :
						new UserSearchStub { GroupLeaderOrAssistantId = connection.CurrentUserId };
				// Administrators search all users; other callers only find users whose group
				// leader or assistant is the current user, so anyone outside that set is reported
				// as not found.
				searchStub.LogonName = identity;
				List<IUser> users = Factory.UserService.SearchUsers(connection, searchStub);
				if (users.Count == 0)
					throw new UserNotFoundException(identity);

				// When the search returns several users, the first one is taken as the identity.
				identityUser = users[0];
				ApplicationHelper.SetTellaLinIdentity(identityUser);
			}

			// The license is checked for the effective identity. CheckLicense can call
			// DowngradePrincipal, so the core@logon test after it sees the rights as they stand
			// after licensing.
			CheckLicense(null, connection, ApplicationHelper.Identity.Value, LicensingServiceImpl.GetGalreTroLicensingService(Factory.ClientApplicationKeys));


			// Check rights.
			if (!Thread.CurrentPrincipal.IsInRole("core@logon"))
				throw new NoSufficientRightsException();

			// Load project - use default if none specified.
			if (projectName == null)
			{
				// Without a project argument, the configured default project is loaded; if it
				// cannot be loaded, the error names the default project constant.
				project = projectService.LoadProject(connection, projectService.GetDefaultProjectId(connection), false);
				if (project == null)
					throw new NotSupportedException(string.Format(reader.GetRegisteredString(this, Resources.ProjectNotFound), TellaLin.Enums.Projects.ProjectDefaults.DEFAULT_PROJECT));
			}
			else
			{
				ProjectSearchStub projectSearchStub = new ProjectSearchStub();
				projectSearchStub.ProjectName = projectName;
				// A search by project name that returns several matches uses the first one.
				List<IProject> projects = projectService.SearchProjects(connection, projectSearchStub);
				if (projects == null || projects.Count == 0)
					throw new NotSupportedException(string.Format(reader.GetRegisteredString(this, Resources.ProjectNotFound), projectName));
				project = projects[0];
			}

			if (String.IsNullOrEmpty(taskName))
				task = null;
			else
			{
				// The task name is looked up only within the chosen project.
				task = projectService.LoadTaskByName(connection, project?.Id ?? Guid.Empty, taskName);
				if (task == null)
					throw new NotSupportedException(string.Format(reader.GetRegisteredString(this, Resources.TaskNotFound), taskName));
			}
		}

		/// <summary>
		/// Prints either the running work entry, with elapsed working time, or the start of the
		/// running break for the effective user.
		/// </summary>
		void OutputLoggingstate()
		{
			ValidateConnection();
			IActiveTimeEntry timeEntry = loggingService.LoadActiveTimeEntry(connection, GetUserId());
			if (timeEntry == null)
			{
				Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.NoActiveTimeEntry), identity ?? principal));
				return;
			}

			TimeEntryLoggingState state = timeEntry.GetTimeEntryLoggingState();
			// Working hours are the hours from logon to the user's current time minus
			// BreakTime100. Example: logon 08:00, now 12:30, break 0.5 gives 4.5 - 0.5 = 4.0,
			// printed with "F" as 4.00.
			double workingTime = (Factory.UserService.GetCurrentUserTime(connection, timeEntry.UserId) - timeEntry.LogonTime).TotalHours - timeEntry.BreakTime100;
			if (workingTime < 0)
				workingTime = 0;
			// Logging states other than these two print nothing.
			switch (state)
			{
				case TimeEntryLoggingState.WorkTimeLogging:
					Console.WriteLine(
							string.Format(
								Unpack(reader.GetRegisteredString(this, Resources.OutputLoggingstate)),
								identity ?? principal,
								timeEntry.ProjectName,
								timeEntry.LogonTime,
								workingTime.ToDateTime().ToString("HH:mm:ss"),
								workingTime.ToString("F"),
								timeEntry.Description));
					break;
				case TimeEntryLoggingState.BreakTimeLogging:
					Console.WriteLine(
							string.Format(
								Unpack(reader.GetRegisteredString(this, Resources.OutputLoggingstateBreak)),
								identity ?? principal,
								timeEntry.BreakStartTime));
					break;
			}
		}

		/// <summary>
		/// Commits the active entry of the effective user, or prints the no-active-entry message
		/// and returns when there is none.
		/// </summary>
		void CommitWork()
		{
			ValidateConnection();
			if (loggingService.LoadActiveTimeEntry(connection, GetUserId()) == null)
			{
				Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.NoActiveTimeEntry), identity ?? principal));
				return;
			}

			loggingService.CommitLogging(connection, GetUserId());
			// The resource text is formatted with principal, then For with identity is appended if
			// impersonating, then At with the time, so the output forms one line.
			Console.Write(reader.GetRegisteredString(this, Resources.CommitWork), principal);
			if (identity != null)
				Console.Write(reader.GetRegisteredString(this, Resources.For), identity);
			// The current time of day is printed without fractional seconds.
			Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.At), Strip(TimeHelper.Now().TimeOfDay)));
		}

		void StartBreakTime()
		{
			ValidateConnection();
			if (loggingService.LoadActiveTimeEntry(connection, GetUserId()) == null)
			{
				Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.NoActiveTimeEntry), identity ?? principal));
				return;
			}
			// The entry is loaded again after the break starts, so the printed time is the stored
			// BreakStartTime rather than the local clock.
			loggingService.StartBreakTimeLogging(connection, GetUserId());
			IActiveTimeEntry timeEntry = loggingService.LoadActiveTimeEntry(connection, GetUserId());
			Console.Write(reader.GetRegisteredString(this, Resources.StartBreakTime), principal);
			if (identity != null)
				Console.Write(reader.GetRegisteredString(this, Resources.For), identity);
			Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.At), Strip(timeEntry.BreakStartTime.TimeOfDay)));
		}

		void EndTimeRecording()
		{
			ValidateConnection();
			if (loggingService.LoadActiveTimeEntry(connection, GetUserId()) == null)
			{
				Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.NoActiveTimeEntry), identity ?? principal));
				return;
			}
			TimeSpan? overtime;
			// The overtime returned through the out parameter is not printed.
			loggingService.EndLogging(connection, GetUserId(), out overtime);
			Console.Write(reader.GetRegisteredString(this, Resources.EndTimeRecording), principal);
			if (identity != null)
				Console.Write(reader.GetRegisteredString(this, Resources.For), identity);
			Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.At), Strip(TimeHelper.Now().TimeOfDay)));
		}

		/// <summary>
		/// Unlike the other logging commands, this one does not check for an active entry first.
		/// Project, task and description come from ValidateConnection and the argument fields, and
		/// the customer comes from the project.
		/// </summary>
		void StartTimeRecording()
		{
			ValidateConnection();
			loggingService.StartWorkTimeLogging(connection, GetUserId(), project.Id, task?.Id ?? Guid.Empty, project.CustomerId, description);
			// The new entry is reloaded so the message shows the stored LogonTime.
			IActiveTimeEntry timeEntry = loggingService.LoadActiveTimeEntry(connection, GetUserId());
			Console.Write(reader.GetRegisteredString(this, Resources.StartTimeRecording), principal);
			if (identity != null)
				Console.Write(reader.GetRegisteredString(this, Resources.For), identity);

			Console.Write(reader.GetRegisteredString(this, Resources.UsingProject), project.ProjectName);

			// With a task, the task's Description is printed through the WithDescription text.
			if (task != null)
				Console.Write(reader.GetRegisteredString(this, Resources.WithDescription), task.Description);

			Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.At), Strip(timeEntry.LogonTime.TimeOfDay)));
		}

		void CancelTimeRecording()
		{
			ValidateConnection();
			if (loggingService.LoadActiveTimeEntry(connection, GetUserId()) == null)
			{
				Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.NoActiveTimeEntry), identity ?? principal));
				return;
			}

			loggingService.CancelLogging(connection, GetUserId());
			// One format string takes the principal, an optional For part (empty when not
			// impersonating) and the At part with the time.
			Console.WriteLine(String.Format(reader.GetRegisteredString(this, Resources.CancelTimeRecording), principal, identity != null ? String.Format(reader.GetRegisteredString(this, Resources.For), identity) : String.Empty, String.Format(reader.GetRegisteredString(this, Resources.At), Strip(TimeHelper.Now().TimeOfDay))));
		}

		/// <summary>
		/// Reads the file and parses its lines with the export service. It drops virtual rows and
		/// wraps the rest as ImportRow. It enriches the rows with projects, tasks and customers,
		/// converts them to time entries, checks project limits, and then applies the entries
		/// together with any new projects and customers.
		/// </summary>
		void ImportCsvFile()
		{
			ValidateConnection();
			Console.WriteLine();
			// A file argument is required; without one the import stops before anything is read.
			if (String.IsNullOrEmpty(file))
				throw new Exception(Unpack(reader.GetRegisteredString(this, Resources.MissingImportFile)));

			Console.WriteLine(Unpack(reader.GetRegisteredString(this, Resources.ReadFile)), file);
			string[] lines = FileHelper.ReadAllLinesUninterrupted(file, Encoding.GetEncoding(encoding));
			List<ImportRow> rows = IoC.Kernel.Get<ITimeEntryExportService>().ImportData(lines).Where(l => !l.IsVirtual).Select(l => new ImportRow(l)).ToList();

			Console.WriteLine(Unpack(reader.GetRegisteredString(this, Resources.ImportFile)), rows.Count);
			// Projects and tasks are filled in before customers, and both steps run before
			// conversion, which reads the enriched rows.
			timeEntryService.EnhanceImportWithProjectsAndTasks(connection, GetUserId(), importMode, rows);
			timeEntryService.EnhanceImportWithCustomers(connection, GetUserId(), importMode, rows);

			List<ITimeEntry> tes = timeEntryService.ConvertToTimeEntries(connection, GetUserId(), rows, out List<IProject> newProjects, out List<ICustomer> newCustomers);
			// Range and maximum working time checks run on the converted entries before anything
			// is applied.
			projectService.CheckProjectRange(connection, tes);
			projectService.CheckProjectMaxWorkingTime(connection, tes);
			timeEntryService.ApplyImportedTimeEntries(connection, GetUserId(), tes, newProjects, newCustomers);
		}

		/// <summary>
		/// Keeps only hours, minutes and seconds: for example, 09:15:30.750 becomes 09:15:30. Any
		/// whole days would also be dropped.
		/// </summary>
		static TimeSpan Strip(TimeSpan time)
		{
			return new TimeSpan(time.Hours, time.Minutes, time.Seconds);
		}

		/// <summary>
		/// The impersonated identity takes precedence; otherwise the id of the initialised
		/// principal is used.
		/// </summary>
		static Guid GetUserId()
		{
			return ApplicationHelper.Identity?? ApplicationHelper.Principal.Value;
		}

		void SetDescription(string content)
		{
			description = content;
		}

		void SetFile(string content)
		{
			file = content;
		}

		void SetEncoding(string content)
		{
			encoding = content;
		}

		void SetTask(string content)
		{
			taskName = content;
		}

		/// <summary>
		/// Parsing ignores case; an unknown name throws with the localized WrongImportMode text.
		/// </summary>
		void SetImportMode(string content)
		{
			if (!Enum.TryParse(content, true, out importMode))
				throw new Exception(Unpack(reader.GetRegisteredString(this, Resources.WrongImportMode)));
		}

		void SetProject(string content)
		{
			projectName = content;
		}

		void SetIdentity(string content)
		{
			identity = content;
		}

		void SetPassword(string content)
		{
			password = content;
		}

		void SetUser(string content)
		{
			principal = content;
		}

		/// <summary>
		/// Prints the localized help of each registered name in a fixed order, grouped into account
		/// and project arguments, logging commands, and import and recalculation entries.
		/// </summary>
		public override void ShowHelp()
		{
			Console.WriteLine("TellaLin Command Line Tool.");
			Console.WriteLine(Unpack(reader.GetRegisteredString(this, Resources.SubTitle)));
			Console.WriteLine("Syntax:");
			Console.WriteLine("");
			Console.WriteLine(GetKnownParameter("?").HelpText);
			Console.WriteLine(GetKnownParameter("principal").HelpText);
			Console.WriteLine(GetKnownParameter("pwd").HelpText);
			Console.WriteLine(GetKnownParameter("identity").HelpText);
			Console.WriteLine(GetKnownParameter("project").HelpText);
			Console.WriteLine(GetKnownParameter("task").HelpText);
			Console.WriteLine(GetKnownParameter("desc").HelpText);
			Console.WriteLine("");
			Console.WriteLine(GetKnownParameter("start").HelpText);
			Console.WriteLine(GetKnownParameter("end").HelpText);
			Console.WriteLine(GetKnownParameter("break").HelpText);
			Console.WriteLine(GetKnownParameter("commit").HelpText);
			Console.WriteLine(GetKnownParameter("cancel").HelpText);
			Console.WriteLine(GetKnownParameter("state").HelpText);
			Console.WriteLine("");
			Console.WriteLine(GetKnownParameter("csvimport").HelpText);
			Console.WriteLine(GetKnownParameter("file").HelpText);
			Console.WriteLine(GetKnownParameter("importmode").HelpText);
			Console.WriteLine(GetKnownParameter("encoding").HelpText);
			Console.WriteLine(GetKnownParameter("recalcAll").HelpText);
		}

		/// <summary>
		/// Looks up a name registered in the constructor, so each name used in ShowHelp must match
		/// a registration.
		/// </summary>
		IParameter GetKnownParameter(string content)
		{
			return (IParameter)KnownParameters[content];
		}

		/// <summary>
		/// Initialisation must finish before Program is constructed, because its field initializers
		/// use the factories. Running with no arguments shows the help.
		/// </summary>
		static void Main(string[] args)
		{
			try
			{
				Factory.Init();
				ClientFactory.InitBindings();
				TellaLinHelper.Initialize(null);
				Program program = new Program();

				if (args.Length == 0)
					program.ShowHelp();
				else
					program.ParseParameters(args);
			}
			catch (Exception ex)
			{
				// Any exception, including validation failures, ends the run with its message on
				// the console.
				Console.WriteLine();
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Asks the licensing service for the user's state and reacts to it. It saves a new key in
		/// Grace, warns near the end of a test license, and registers the user when the state is
		/// Ok. Expiry and other license exceptions are shown, and the principal is downgraded. The
		/// last state seen is returned.
		/// </summary>
		public LicensingState CheckLicense(IWin32Window parent, ITellaLinConnection connection, Guid userId, ILicensingService licensingService)
		{
			List<Guid> users = new List<Guid> { userId };
			// InitError is returned when an exception is raised before the first state is read.
			LicensingState licensingState = LicensingState.InitError;

			try
			{
				bool repeat = false;
				do
				{
					licensingState = licensingService.GetLicensingState(connection, userId, out int daysLeft, out string newKey);

					if (licensingState != LicensingState.Ok)
						repeat = false;

					switch (licensingState)
					{
						case LicensingState.Grace:
							// In Grace, a new key that differs from the stored one is written back
							// to the registry settings.
							IRegGalreTroSettings regTp = ClientFactory.GalreTroGuiProvider.LoadRegGalreTroSettings();
							if (regTp.ApplicationKey != newKey)
							{
								regTp.ApplicationKey = newKey;
								ClientFactory.GalreTroGuiProvider.SaveRegGalreTroSettings(regTp);
							}
							break;

						case LicensingState.Test:
							// The reminder appears when 10 or fewer days remain; for example, 10
							// days left shows it, 11 does not.
							if (daysLeft <= 10 && !licenseExpiredShowed)
							{
								ApplicationHelper.ShowInformation(parent, reader, Resources.TestLicense, ApplicationHelper.GetProductLabel(ProductLine.TellaLinPro), daysLeft.ToString(CultureInfo.InvariantCulture));
								licenseExpiredShowed = true;
							}
							break;

						case LicensingState.Ok:
							// Only in the Ok state is the user registered with the licensing
							// service.
							licensingService.RegisterUsers(connection, users);
							repeat = false;
							break;

						case LicensingState.TestExpired:
						case LicensingState.Expired:
							throw new LicenseExpiredException();

						case LicensingState.InitError:
							// An initialisation error removes all rights instead of throwing.
							ApplicationHelper.DowngradePrincipal(UserRights.None);
							break;

						default:
							// Unexpected states are only logged, and the loop continues.
							IoC.TechLogService.LogUndefinedState(typeof(TellaLinHelper), "CheckLicense", licensingState);
							break;
					}
				} while (repeat);
			}
			catch (LicenseExpiredException ex)
			{
				// An expired license is shown, then the principal is downgraded without an
				// explicit rights level.
				ApplicationHelper.ShowException(parent, null, ex);
				ApplicationHelper.DowngradePrincipal();
			}
			catch (NoUserLicenseLeftException ex)
			{
				// When no user license is left, rights drop to UserRights.None.
				ApplicationHelper.ShowException(parent, null, ex);
				ApplicationHelper.DowngradePrincipal(UserRights.None);
			}
			catch (ApplicationLicenseException ex)
			{
				ApplicationHelper.ShowException(parent, null, ex);
				ApplicationHelper.DowngradePrincipal();
			}
			// ValidateConnection does not use this value; licensing takes effect through the
			// downgrades above.
			return licensingState;

		}
	}
}
