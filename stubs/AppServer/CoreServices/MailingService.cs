// Stands in for the application server's mailing service: each mail is written as a file (RFC 822 text,
// .eml) into the mail folder, MailFolder of [ApplicationServer] (default TellaLin\Mails below the common
// application data); users are addressed by name and logon name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PrilaVia.Utils.Registry;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Wcf.Client.MailingService;

namespace AppServer.CoreServices
{
    public class MailingService : CoreService, IMailingService
    {
        public TpFault SendMail(TpAuthentication authentication, string subject, string body, List<UserMailAddressDto> userAddresses, List<PlainMailAddressDto> plainAddresses)
        {
            Call(authentication, out var fault, c =>
            {
                var to = userAddresses.Select(a => Factory.UserService.LoadUser(c, a.UserId)).Where(u => u != null).Select(u => $"{u.UserName} <{u.LogonName}>")
                    .Concat(plainAddresses.Select(a => a.MailAddress));
                var registry = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "ApplicationServer", false);
                var folder = registry.GetValue("MailFolder", Path.Combine(Path.GetDirectoryName(registry.FileName), "Mails"));
                Directory.CreateDirectory(folder);
                var text = $"To: {string.Join(", ", to)}\r\nSubject: {subject}\r\nDate: {DateTime.Now:R}\r\nContent-Type: text/html; charset=utf-8\r\n\r\n{body}\r\n";
                File.WriteAllText(Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss}-{Guid.NewGuid():N}.eml"), text, Encoding.UTF8);
                return true;
            });
            return fault;
        }
    }
}
