/*
 * Outgoing mail contract that is not an entity: sender, from and recipient fields are plain
 * strings, along with subject, content and an attachment list.
 */
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
    public interface IMailing
    {
        string Sender { get; set; }
        string From { get; set; }
        string To { get; set; }
        string Cc { get; set; }
        string Bcc { get; set; }
        string Subject { get; set; }
        string Content { get; set; }
        List<IMailAttachement> MailAttachements { get; set; }
    }
}
