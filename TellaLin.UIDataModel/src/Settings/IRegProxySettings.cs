/*
 * Proxy host, port, domain, user and password, plus read-only Credentials and Proxy objects of
 * System.Net types.
 */
using System.Net;

namespace TellaLin.UIDataModel.Settings
{
   public interface IRegProxySettings
   {
      bool UseProxySettings { get; set; }

      string ProxyHost { get; set; }

      int ProxyPort { get; set; }

      string Domain { get; set; }

      string User { get; set; }

      string Password { get; set; } 

      NetworkCredential Credentials { get; }

      IWebProxy Proxy { get; }
   }
}
