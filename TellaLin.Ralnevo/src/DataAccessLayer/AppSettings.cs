/*
 * Exposes typed configuration values read through two IRegistry sections, turning raw entries into
 * ports, counts, TimeSpans, a daily update time and a culture. Each property asks its registry
 * again on every read and passes its own default to GetValue, so this class caches no values. The
 * two nested section classes point at the same ini file under the common application data folder
 * and differ only in the section they name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PrilaVia.Utils;
using PrilaVia.Utils.Registry;

namespace TellaLin.Ralnevo.DataAccessLayer
{
    /// <summary>
    /// Reads terminal settings from the "Ralnevo" section and server settings from the
    /// "ApplicationServer" section of the shared ini file.
    /// </summary>
    public class AppSettings
    {
	    /// <summary>
	    /// The default constructor uses the ini-backed section classes for both registries.
	    /// </summary>
	    public AppSettings() : this(new RalnevoSection(), new AppServerSection()) { }

        /// <summary>
        /// Only the Ralnevo section can be supplied; the ApplicationServer section always comes
        /// from the ini file.
        /// </summary>
        public AppSettings(IRegistry ralnevoSection)
        {
            RalnevoRegistry = ralnevoSection;
			AppServerRegistry = new AppServerSection();
        }

		/// <summary>
		/// Because this constructor is private, it is reachable only through the default
		/// constructor, so outside callers cannot supply their own ApplicationServer registry.
		/// </summary>
		private AppSettings(IRegistry ralnevoSection, IRegistry appServerSection)
	    {
			RalnevoRegistry = ralnevoSection;
			AppServerRegistry = appServerSection;
	    }


		#region Ralnevo.ini values

		public string HostAddress
		{
			get
			{
				// The DNS lookup runs on every read, even when HOST_ADDRESS is set, because the
				// default is computed before GetValue is called. The default is the local host's
				// first IPv4 address, or an empty string if there is none.
				var v4IpAddress = Dns.GetHostEntry(Dns.GetHostName())
					.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
				return RalnevoRegistry.GetValue("HOST_ADDRESS", v4IpAddress?.ToString() ?? string.Empty);
			}
		}

        public int DevicePort => RalnevoRegistry.GetValue("DEVICE_PORT", 8000);

        /// <summary>
        /// Has the same default as DevicePort, 8000, so when neither entry is present both
        /// properties report the same port.
        /// </summary>
        public int ActiveListenerPort => RalnevoRegistry.GetValue("LISTENER_PORT", 8000);
	    public int ActiveModeTimeout => RalnevoRegistry.GetValue("ACTIVEMODE_TIMEOUT", 20000);

        public int AlivePing => RalnevoRegistry.GetValue("ALIVEPING", 60);
        public int MaxConnections => RalnevoRegistry.GetValue("MAX_CONNECTIONS", 20);
        public int UpdateInterval => RalnevoRegistry.GetValue("UPDATE_INTERVAL", 60);
        public int DailyUpdateInterval => RalnevoRegistry.GetValue("DAILY_UPDATE_INTERVAL", 86400);
        public int PollingInterval => RalnevoRegistry.GetValue("POLLING_INTERVAL", 60);

        /// <summary>
        /// Each stored number is in the unit of its conversion: DeviceAliveDue in minutes and the
        /// other three device-alive values in hours, so an entry of 2 for DeviceAlivePeriod gives
        /// two hours.
        /// </summary>
        public TimeSpan DeviceAliveDueTime => TimeSpan.FromMinutes(RalnevoRegistry.GetValue("DeviceAliveDue", 5)); // Default: 5 minutes
        public TimeSpan DeviceAlivePeriod => TimeSpan.FromHours(RalnevoRegistry.GetValue("DeviceAlivePeriod", 1)); // Default: 1 hour
        public TimeSpan DeviceAliveTimeout => TimeSpan.FromHours(RalnevoRegistry.GetValue("DeviceAliveTimeout", 1)); // Default: 1 hour
        public TimeSpan DeviceAliveSendMailTimeBetween => TimeSpan.FromHours(RalnevoRegistry.GetValue("DeviceAliveSendMailTimeBetween", 24)); // Default: 24 hours

        /// <summary>
        /// 525600 minutes is 365 days.
        /// </summary>
        public TimeSpan TimeStampMaximumOffset => TimeSpan.FromMinutes(RalnevoRegistry.GetValue("MAX_OFFSET_MINUTES", 525600)); // Default: 1 year

        /// <summary>
        /// REQUEST_TIMEOUT is read as milliseconds and MAX_DURATION_HOURS as hours, so the defaults
        /// are 20 seconds and 16 hours.
        /// </summary>
        public TimeSpan MaximumRequestTime => TimeSpan.FromMilliseconds(RalnevoRegistry.GetValue("REQUEST_TIMEOUT", 20000));
        public TimeSpan MaxDurationOfSingleEntry => TimeSpan.FromHours(RalnevoRegistry.GetValue("MAX_DURATION_HOURS", 16));

        public int ComConnectionTimeout => RalnevoRegistry.GetValue("COM_TIMEOUT", 20000);
        public int IpConnectionTimeout => RalnevoRegistry.GetValue("IP_TIMEOUT", 20000);
        public DateTime GeneralDeviceUpdateTime 
		{
		    get
		    {
		        string infoString = RalnevoRegistry.GetValue("DEVICE_UPDATETIME", string.Empty);
		        DateTime updateTimeConfig;
		        // A missing or unparseable entry falls back to two hours after TimeHelper.Today.
		        // Otherwise the parsed value and TimeHelper.Today are passed to
		        // TimeHelper.MergeDateTime. Either way the value is recomputed on each read.
		        if (string.IsNullOrEmpty(infoString) || !DateTime.TryParse(infoString, out updateTimeConfig))
		        {
		            return TimeHelper.Today.AddHours(2);
		        }
		        return TimeHelper.MergeDateTime(TimeHelper.Today, updateTimeConfig);
		    }
		}

        public int MaxSearchResults => RalnevoRegistry.GetValue("MAX_SEARCH_RESULTS", 500);
	    public bool AutomaticDevicetimeUpdate => RalnevoRegistry.GetValue("AUTO_DEVICETIME_UPDATE", true);
		#endregion

		#region ApplicationServer

		/// <summary>
		/// Builds a new CultureInfo from SystemCulture on each read, with "de" as the default. A
		/// name that .NET does not recognise makes the constructor throw CultureNotFoundException.
		/// The property is virtual, so a subclass can return another culture.
		/// </summary>
		public virtual CultureInfo CultureInfo => new CultureInfo(AppServerRegistry.GetValue("SystemCulture", "de"));
		public IRegistry RalnevoRegistry { get; }
		public IRegistry AppServerRegistry { get; }
		public string EmailOfApplicationServerAdmin => AppServerRegistry.GetValue("EmailOfApplicationServerAdmin", "");

	    #region Classes to specify the Registry-Sections to load

		/// <summary>
		/// Both section classes pass the same folder and relative file path to RegistryBase and
		/// differ only in the section name.
		/// </summary>
		public class RalnevoSection : RegistryBase
		{
			public RalnevoSection()
				: base(Environment.SpecialFolder.CommonApplicationData,
				"TellaLin\\TellaLin.ini", "Ralnevo", true)
			{
			}
		}

		public class AppServerSection : RegistryBase
		{
			public AppServerSection()
				: base(Environment.SpecialFolder.CommonApplicationData,
				"TellaLin\\TellaLin.ini", "ApplicationServer", true)
			{
			}
		}

		#endregion

	    #endregion
    }
}
