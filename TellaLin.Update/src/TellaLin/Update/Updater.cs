/*
 * Runs a Windows service that opens two WCF hosts on a named-pipe base address and then checks the
 * web application every minute. StartServiceHost opens both hosts on a background thread and sets
 * ServiceHostStarted only after both open. The timer callback does nothing until that flag is
 * true. An AutoResetEvent keeps a slow check from overlapping the next tick. A check runs iisreset
 * only when the sanity URL answers HTTP 500.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;

using PrilaVia.Utils.IoC;

using Microsoft.Web.Administration;
using Ninject;

namespace TellaLin.Update
{
	public class Updater : ServiceBase
	{
		private ServiceHost downloadServiceHost;
		private ServiceHost installationServiceHost;
		private readonly Timer sanityTimer;
		private readonly AppSettings appSettings;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starts signaled so the first tick can enter; WaitOne(0) takes the signal and the finally
		/// block in DoSanityCheck gives it back.
		/// </summary>
		private readonly AutoResetEvent sanityCheckIsActive = new AutoResetEvent(true);

		public Updater()
		{
			ServiceHostStarted = false;
			InitializeComponent();
			UpdateServiceAddress = new Uri("net.pipe://localhost/tpds/");
			// The first tick comes one minute after construction, then one every minute, even
			// before OnStart; those early ticks return at the flag check.
			sanityTimer = new Timer(DoSanityCheck, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
			appSettings = IoC.Kernel.Get<AppSettings>();
		}

		~Updater()
		{
			if (sanityTimer != null)
				sanityTimer.Dispose();
		}

		protected Uri UpdateServiceAddress { get; private set; }
		public bool ServiceHostStarted { get; set; }

		protected override void OnStart(string[] args)
		{
			StartServiceHost();
		}

		protected override void OnStop()
		{
			StopServiceHost();
		}

		private void DoSanityCheck(object state)
		{
			if (!ServiceHostStarted)
				return;

			// Does not block: a tick that arrives while an earlier check is still running, for
			// example one waiting on iisreset, returns at once instead of queuing.
			if (!sanityCheckIsActive.WaitOne(0))
				return;

			try
			{
				using (var serverManager = new ServerManager())
				{
					IoC.TechLogService.LogMethodInvocation(GetType(), "DoSanityCheck");
					var installAppPool = serverManager.ApplicationPools.FirstOrDefault(pool => pool.Name == InstallationService.ApplicationPoolName);
					if ((installAppPool == null) || (installAppPool.State != ObjectState.Started))
					{
						IoC.TechLogService.LogWarning(GetType(), new object[] { "TellaLin Application Pool has not been started : ", InstallationService.ApplicationPoolName });
						return;
					}

					var apiUrl = appSettings.AppServerBaseUrl;
					if (string.IsNullOrEmpty(apiUrl))
					{
						IoC.TechLogService.LogWarning(GetType(), new object[] { "TellaLin Application Server Base URL has not been set." });
						return;
					}

					var client = new WebClient();
					try
					{
						if (appSettings.UseProxy)
						{
							var proxy = new WebProxy(appSettings.ProxyServer, appSettings.ProxyPort)
							{
								UseDefaultCredentials = !appSettings.UseProxyAuthentication,
								Credentials = appSettings.UseProxyAuthentication
									? new NetworkCredential(appSettings.ProxyUser, appSettings.ProxyPassword)
									: null,
								BypassProxyOnLocal = appSettings.BypassProxyOnLocal,
							};
							client.Proxy = proxy;
						}

						var url = apiUrl + "/ApiSetup/Sanity";

						try
						{
							client.DownloadString(url);
						}
						catch (WebException webEx)
						{
							IoC.TechLogService.LogException(GetType(), webEx);
							// Only a protocol error with status 500 leads to a reset; timeouts,
							// refused connections and other status codes are only logged.
							if ((webEx.Status == WebExceptionStatus.ProtocolError)
							    && (((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.InternalServerError))
							{
								using var iisResetProcess = new Process() { StartInfo = new ProcessStartInfo("iisreset") };
								if (iisResetProcess.Start())
								{
									// Waits at most 30 minutes (1,800,000 ms); the event stays
									// unset meanwhile, so every tick in that time is skipped.
									iisResetProcess.WaitForExit((int)TimeSpan.FromMinutes(30).TotalMilliseconds);
								}
							}
						}
					}
					finally
					{
						if (client != null)
							client.Dispose();
					}
				}
			}
			catch (Exception exc)
			{
				IoC.TechLogService.LogException(GetType(), exc);
			}
			finally
			{
				sanityCheckIsActive.Set();
			}
		}

		public void StartServiceHost()
		{
			// Opening runs on a background thread so OnStart returns quickly; if either open
			// throws, the flag stays false and sanity checks never run.
			var serviceThread = new Thread(() =>
			{
				try
				{
					IoC.TechLogService.LogInformation(typeof(Updater), new string[] { "Starting Download Service ..." });
					downloadServiceHost = new ServiceHost(IoC.Kernel.Get<DownloadService>(), UpdateServiceAddress);
					downloadServiceHost.Faulted += OnFaultedState;
					downloadServiceHost.Open();

					IoC.TechLogService.LogInformation(typeof(Updater), new string[] { "Starting Installation Service ..." });
					// Both hosts use the same UpdateServiceAddress as their base address.
					installationServiceHost = new ServiceHost(IoC.Kernel.Get<InstallationService>(), UpdateServiceAddress);
					installationServiceHost.Faulted += OnFaultedState;
					installationServiceHost.Open();
					ServiceHostStarted = true;
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine("\n" + ex.Message);
					IoC.TechLogService.LogException(GetType(), ex);
				}
			})
						  {
							IsBackground = true
						  };

			serviceThread.Start();
		}

		public void StopServiceHost()
		{
			if (downloadServiceHost != null)
			{
				// Only hosts in the Opened state are closed; BeginClose returns at once and
				// EndClose runs as its callback.
				if (downloadServiceHost.State == CommunicationState.Opened)
				{
					downloadServiceHost.BeginClose(downloadServiceHost.EndClose, null);
				}
			}

			if (installationServiceHost != null)
			{
				if (installationServiceHost.State == CommunicationState.Opened)
				{
					installationServiceHost.BeginClose(installationServiceHost.EndClose, null);
				}
			}

			// Cleared before the asynchronous closes finish, so sanity ticks stop at once.
			ServiceHostStarted = false;
		}

		/// <summary>
		/// Both hosts share this static handler; it names the faulted host by its first base
		/// address.
		/// </summary>
		private static void OnFaultedState(object sender, EventArgs e)
		{
			var serviceHost = sender as ServiceHost;
			if (serviceHost == null)
				return;

			IoC.TechLogService.LogError(typeof(Updater),
			                            new object[]
			                            {
				                          "Faulted Service " + serviceHost.BaseAddresses.First().AbsoluteUri
			                            });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "Updater";
		}
	}
}
