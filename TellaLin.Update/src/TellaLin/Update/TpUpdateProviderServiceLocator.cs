/*
 * Registers the update provider's container bindings: the locator as a lazily built singleton, the
 * settings classes, both WCF services, authentication, and the mandant settings stub. It then
 * initializes mappings and the factory and resolves the locator once, so its configuration and
 * service bindings are created during Init. The locator's current mandant configuration is the
 * first one the config handler returns.
 */
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Config;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Web.Infrastructure;

namespace TellaLin.Update;

public class TpUpdateProviderServiceLocator : ServiceLocator
{
	/// <summary>
	/// The settings and services that AppService resolves in its constructor are bound here, so
	/// this must run before AppService is created.
	/// </summary>
	public static void Init()
	{
		IoC.Kernel.Bind<TpUpdateProviderServiceLocator>()
			.ToMethod(x =>
			{
				TpUpdateProviderServiceLocator serviceLocatorImpl = new();
				serviceLocatorImpl.InitConfigurationBindings();
				serviceLocatorImpl.InitServiceBindings(ClientSetting.AppServer);
				return serviceLocatorImpl;
			})
			.InSingletonScope();

		AppSettings.InitBindings();
		UpdateSettings.InitBindings();
		ServiceSettings.Init();
		MailingServiceRegistry.InitBindings();

		IoC.Kernel.Bind<DownloadService>().ToSelf().InSingletonScope();
		IoC.Kernel.Bind<InstallationService>().ToSelf().InSingletonScope();
		IoC.Kernel.Bind<IInternalAuthentication>().To<InternalAuthentication>().InSingletonScope();
		IoC.Kernel.Bind<IMandantenServerSettings>().To<MandanenServerSettingStub>().InSingletonScope();

		// Init Mapping
		MappingDefinitions.Init();
		Factory.Init();

		// ServiceLocator befüllen
		IoC.Kernel.Get<TpUpdateProviderServiceLocator>();
	}
	public string CustomerToken => CurrentMandantConfiguration?.CustomerToken;

	public IMandantenConfiguration FirstConfiguration => CurrentMandantConfiguration;

	/// <summary>
	/// Queried again on every access; it is null when no mandant configurations exist, which
	/// RegisterAuthenticationHost checks before starting.
	/// </summary>
	protected override IMandantenConfiguration CurrentMandantConfiguration =>
		IoC.Kernel.Get<IMandantenConfigHandler>().GetAllMandantenConfigs().FirstOrDefault();

}
