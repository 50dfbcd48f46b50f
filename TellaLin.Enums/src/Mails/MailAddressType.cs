/*
 * Role of an address in a mail message: From, Sender, To, Cc or Bcc.
 */
namespace TellaLin.Enums.Mails
{
    public enum MailAddressType
    {
        From = 0,
        Sender = 1,
        To = 2,
        Cc = 3,
        Bcc = 4
    }
}
