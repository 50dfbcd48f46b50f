/*
 * Builds the WCF service host and prepares it for plain HTTP access. Metadata publishing over HTTP
 * GET is switched on unless it is already configured. One unsecured BasicHttpBinding endpoint is
 * added at the base address.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Activation;

namespace TellaLin.Ralnevo
{
    public class RalnevoServiceFactory : ServiceHostFactory
    {
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            var result = base.CreateServiceHost(serviceType, baseAddresses);

            var metaBehaviour = result.Description.Behaviors.Find<ServiceMetadataBehavior>();

            // A metadata behaviour that already exists is kept unchanged.
            if (metaBehaviour == null)
            {
                metaBehaviour = new ServiceMetadataBehavior { HttpGetEnabled = true };
                result.Description.Behaviors.Add(metaBehaviour);
            }

            var basicHttpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None);

            basicHttpBinding.Name = serviceType.Name;
            // 2147483647 is Int32.MaxValue, the largest value these size limits accept.
            basicHttpBinding.MaxBufferPoolSize = 2147483647;
            basicHttpBinding.MaxBufferSize = 2147483647;
            basicHttpBinding.MaxReceivedMessageSize = 2147483647;

            // The empty address places the endpoint at the base address. The contract is the first
            // interface the service type implements.
            result.AddServiceEndpoint(serviceType.GetInterfaces()[0], basicHttpBinding, String.Empty);

            return result;
        }
    }

}
