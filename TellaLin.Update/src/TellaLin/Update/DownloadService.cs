/*
 * Downloads a URL to a local file for the update provider, optionally through the proxy configured
 * in AppSettings. It records the outcome in an optional status file that the caller can read. A
 * target that already exists with more than 2048 bytes counts as downloaded. DownloadFile wraps
 * the throwing variant and swallows its exception.
 */
using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using PrilaVia.Utils.Logging;
using TellaLin.Update.Services;

namespace TellaLin.Update;

/// <summary>
/// Single is required because AppService hands this instance directly to ServiceHost.
/// </summary>
[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
public class DownloadService : IDownloadService
{
	private readonly ITechLogService techLogService;
	private readonly AppSettings appSettings;

	public DownloadService(ITechLogService techLogService, AppSettings appSettings)
	{
		this.techLogService = techLogService;
		this.appSettings = appSettings;
	}
	
	public void DownloadFileWithException(string downloadUrl, string targetFile, string statusFile)
	{
		techLogService.LogMethodInvocation(GetType(), nameof(DownloadFile), downloadUrl, targetFile);

		// A file of exactly 2048 bytes is fetched again, while one of 2049 bytes is reported as a
		// success without downloading.
		if (File.Exists(targetFile) && new FileInfo(targetFile).Length > 2048) // mögliche Errormessageausgaben durch Server
		{
			if (!string.IsNullOrEmpty(statusFile))
			{
				File.WriteAllText(statusFile, "download-success");
			}

			return;
		}

		try
		{
			using var client = new WebClient();
			if (appSettings.UseProxy)
			{
				// Without proxy authentication the default credentials are used; otherwise the
				// stored user and password are used.
				var proxy = new WebProxy(appSettings.ProxyServer, appSettings.ProxyPort)
				{
					UseDefaultCredentials = !appSettings.UseProxyAuthentication,
					Credentials = (appSettings.UseProxyAuthentication
						? new NetworkCredential(appSettings.ProxyUser, appSettings.ProxyPassword)
						: null),
					BypassProxyOnLocal = appSettings.BypassProxyOnLocal
				};

				client.Proxy = proxy;
			}

			client.DownloadFile(new Uri(downloadUrl), targetFile);
			if (!string.IsNullOrEmpty(statusFile))
			{
				File.WriteAllText(statusFile, "download-success");
			}
		}
		catch (Exception e)
		{
			if (!string.IsNullOrEmpty(statusFile))
			{
				// The status file carries "Error:" plus the message before the exception is
				// rethrown.
				File.WriteAllText(statusFile, "Error:" + e.Message);
			}

			techLogService.LogException(GetType(), e);
			throw;
		}
	}

	/// <summary>
	/// Callers get no exception; the status file is the only report of failure.
	/// </summary>
	public void DownloadFile(string downloadUrl, string targetFile, string statusFile)
	{
		try
		{
			DownloadFileWithException(downloadUrl, targetFile, statusFile);
		}
		catch
		{
			// ignored
		}
	}
}
