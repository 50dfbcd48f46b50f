/*
 * Builds the authentication object the module uses when it calls services as its technical service
 * user. CreateAuthentication derives that user's daily password through GetSha1Hash: it hashes
 * today's invariant date, then the module password key for "Ralnevo", then the date again.
 * TechModuleInformation.IsTechnicalUserValid checks incoming passwords against the same
 * derivation, so both sides must format the date and build the hash input the same way.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Ralnevo.BusinessLayer
{
    internal static class AuthentificationHelper
    {
        #region Paramaters

        internal const string ORIGIN = "Terminal";

        #endregion //Paramaters

        #region Methods

        public static TpAuthentication CreateAuthentication(string customerToken)
        {
            // The invariant culture's short date pattern keeps the date string the same whatever
            // the machine culture, so the hash only changes when the day changes.
            var todayString  = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            var accountHelper = IoC.Kernel.Get<ITechnicalAccounts>();
            // The UI culture name, the caller's customer token and the ORIGIN marker are passed
            // through unchanged, and only the password part is computed here.
            return new TpAuthentication(Thread.CurrentThread.CurrentUICulture.Name, customerToken, TechModuleInformation.SERVICE_USER, GetSha1Hash(todayString + accountHelper.GetModulePasswordKey("Ralnevo") + todayString), ORIGIN);
        }

        public static string GetSha1Hash(string text)
        {
            using var sha1Hash = new SHA1CryptoServiceProvider();

            var hash   = string.Empty;
            // Null input is hashed as an empty string, and ASCII encoding turns any non-ASCII
            // character into '?', so such characters do not change the hash.
            var buffer = Encoding.ASCII.GetBytes(text ?? string.Empty);

            foreach (var sByte in sha1Hash.ComputeHash(buffer))
            {
                var tmp = Convert.ToString(sByte, 16);
                // Convert.ToString(byte, 16) drops leading zeros, so a byte 0x0A gives "a" and is
                // padded to "0a"; the result is always 40 lowercase hex characters.
                if (tmp.Length == 1)
                {
                    tmp = "0" + tmp;
                }

                hash += tmp;
            }

            return hash;
        }
        #endregion
    }
}
