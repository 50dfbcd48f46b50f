/*
 * Holds the update provider's settings. Nearly every value is read from an IRegistry on each
 * access, with a coded default. That registry is the "ApplicationServer" section of an ini file
 * under common application data. ModuleConfigUrl alone comes from the app.config appSettings.
 * Construction creates the download, cache and logs folders. Time-of-day values are stored as
 * strings and parsed into TimeSpans on each read.
 */
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Enums;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using Environment = System.Environment;

// ReSharper disable InconsistentNaming
namespace TellaLin.Update;

public class AppSettings : IApplicationServerSettings
{
	public const string ORIGIN = "Update Provider";

	/// <summary>
	/// Static cache shared by all instances; filled on the first call to GetLocalIpAddresses.
	/// </summary>
	static string localIpAddresses;

	/// <summary>
	/// Falls back to the default only when the key is absent; an empty value stays empty.
	/// </summary>
	static string GetAppSettingsValue(string key, string defaultValue)
	{
		return ConfigurationManager.AppSettings.Get(key) ?? defaultValue;
	}

	/// <summary>
	/// WhenInjectedInto limits the AppServerSection binding to AppSettings, so other IRegistry
	/// consumers are unaffected.
	/// </summary>
	public static void InitBindings()
	{
		IoC.Kernel.Bind<IRegistry>().To<AppServerSection>().WhenInjectedInto<AppSettings>().InSingletonScope();
		IoC.Kernel.Bind<AppSettings>().ToSelf().InSingletonScope();
		IoC.Kernel.Bind<IApplicationServerSettings>().To<AppSettings>().InSingletonScope();
	}

	public AppSettings(IRegistry registry)
	{
		Registry = registry;
		Init();
	}

	/// <summary>
	/// Folder-creation failures are logged and not rethrown, so construction still succeeds. Each
	/// folder path is re-read from the registry when checked.
	/// </summary>
	public void Init()
	{
		try
		{
			if (!Directory.Exists(DownloadFolder))
			{
				Directory.CreateDirectory(DownloadFolder);
			}

			if (!Directory.Exists(CacheFolder))
			{
				Directory.CreateDirectory(CacheFolder);
			}

			if (!Directory.Exists(LogsFolder))
			{
				Directory.CreateDirectory(LogsFolder);
			}
		}
		catch (Exception e)
		{
			IoC.TechLogService.LogException(typeof(AppSettings), e);
		}
	}

	/// <summary>
	/// Static and read from app.config, unlike the registry-backed properties.
	/// </summary>
	public static string ModuleConfigUrl => GetAppSettingsValue("ModuleConfigUrl", string.Empty);

	public virtual string CustomModuleConfigUrl => Registry.GetValue("CustomModuleConfigUrl", string.Empty);

	public virtual string ClientDownloadUrl
	{
		get => Registry.GetValue("ClientDownloadUrl", string.Empty);
		set => Registry.SetValue("ClientDownloadUrl", value);
	}

	public virtual string ModuleFolder => Registry.GetValue("ModuleFolder",
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
			@"TellaLin\TellaLin AppServer\Web\bin"));

	public virtual string DownloadFolder => Registry.GetValue("DownloadFolder",
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			@"TellaLin\Downloads"));

	public virtual string BackupFolder
	{
		get => Registry.GetValue("BackupFolder", 
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				@"TellaLin\Backups"));
		set => Registry.SetValue("BackupFolder", value);
	}

	public virtual string CacheFolder => Registry.GetValue("CacheFolder",
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			@"TellaLin\Caches"));

	/// <summary>
	/// In minutes; the default 60 * 23 is 1380 minutes, which is 23 hours.
	/// </summary>
	public virtual int ModuleCacheTime => Registry.GetValue("ModuleCacheInMinutes", 60 * 23);

	public virtual string LogsFolder => Registry.GetValue("LogsFolder",
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			@"TellaLin\Logs"));

	public virtual bool UseProxy => Registry.GetValue("UseProxy", false);

	public virtual bool UseProxyAuthentication => Registry.GetValue("UseProxyAuthentication", false);

	public virtual bool BypassProxyOnLocal => Registry.GetValue("BypassProxyOnLocal", true);

	public virtual string ProxyUser => Registry.GetValue("ProxyUser", string.Empty);

	public virtual string ProxyPassword => Registry.GetValue("ProxyPassword", string.Empty);

	public virtual string ProxyServer => Registry.GetValue("ProxyServer", string.Empty);

	public virtual int ProxyPort => Registry.GetValue("ProxyPort", 8080);

	/// <summary>
	/// A new CultureInfo is built on each read; the default is "de".
	/// </summary>
	public virtual CultureInfo CultureInfo => new(Registry.GetValue("SystemCulture", "de"));

	public string UpdateEmailAddress => Registry.GetValue("UpdateEmail", "");

	/// <summary>
	/// Stored as minutes; the default is 5.
	/// </summary>
	public TimeSpan SanityPeriod => TimeSpan.FromMinutes(Registry.GetValue("SanityPeriod", 5));

	/// <summary>
	/// TimeSpan.Parse reads "19:45" as 19 hours 45 minutes. A malformed stored value throws
	/// FormatException when the property is read.
	/// </summary>
	public TimeSpan SyncMobileDevicesTime => TimeSpan.Parse(Registry.GetValue("MobileSyncTime", "19:45"));

	/// <summary>
	/// The default "4:00" parses as four hours.
	/// </summary>
	public TimeSpan SyncMobileDevicesSpan => TimeSpan.Parse(Registry.GetValue("MobileSyncSpan", "4:00"));

	public TimeSpan RecalcSummaryTime => TimeSpan.Parse(Registry.GetValue("RecalcTime", "22:00"));

	public TimeSpan SupportResetTime => TimeSpan.Parse(Registry.GetValue("ResetTime", "22:15"));
	/// <summary>
	/// The default "00:05" is five minutes past midnight.
	/// </summary>
	public TimeSpan CoreTmeViolationCheckTime => TimeSpan.Parse(Registry.GetValue("CoreTimeViolation", "00:05"));
	/// <summary>
	/// Both due times are stored as minutes; the defaults are 5 minutes and 240 minutes (four
	/// hours).
	/// </summary>
	public TimeSpan StartCoreTimeViolationDueTime => TimeSpan.FromMinutes(Registry.GetValue("StartCoreDueTime", 5));
	public TimeSpan EndCoreTimeViolationDueTime => TimeSpan.FromMinutes(Registry.GetValue("EndCoreDueTime", 240));

	public TimeSpan FireAndHireCheckTime => TimeSpan.Parse(Registry.GetValue("FireAndHireCheckTime", "00:30"));

	public TimeSpan ProjectAssignmentCheckTime => TimeSpan.Parse(Registry.GetValue("ProjectAssignmentCheckTime", "00:35"));

	#region Web Service

	/// <summary>
	/// Points the registry at the ApplicationServer section of TellaLin\TellaLin.ini under common
	/// application data.
	/// </summary>
	public class AppServerSection : RegistryBase
	{
		public AppServerSection() : base(Environment.SpecialFolder.CommonApplicationData,
			@"TellaLin\TellaLin.ini",
			"ApplicationServer",
			true)
		{
		}
	}

	#endregion

	#region IApplicationServerSettings Members

	public IRegistry Registry { get; }

	public string EmailOfApplicationServerAdmin =>
		Registry.GetValue("EmailOfApplicationServerAdmin", "");

	public bool AllowLogonOnlyInLocalNetwork => Registry.GetValue("LogonOnlyInLocalNetwork", true);

	public bool SendEmailOnLogon => Registry.GetValue("SendEmailOnLogon", true);

	public string CryptKey => Registry.GetValue("CryptKey", string.Empty);

	/// <summary>
	/// The fallback argument is evaluated before GetValue, so the DNS lookup runs on the first read
	/// even when LocalIpV6 is set.
	/// </summary>
	public string LocalIps => Registry.GetValue("LocalIpV6", GetLocalIpAddresses());

	static string GetLocalIpAddresses()
	{
		if (string.IsNullOrEmpty(localIpAddresses))
		{
			IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
			localIpAddresses = string.Join(",", host.AddressList.Select(ip => ip));

			if (!localIpAddresses.Contains("::1"))
			{
				localIpAddresses += ",::1";
			}

			if (!localIpAddresses.Contains("127.0.0.1"))
			{
				localIpAddresses += ",127.0.0.1";
			}
		}

		return localIpAddresses;
	}

	#endregion
}
