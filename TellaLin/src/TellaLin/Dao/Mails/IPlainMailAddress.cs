/*
 * Mail address given literally with a display name, tagged by a MailAddressType.
 */
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
    public interface IPlainMailAddress
    {
        MailAddressType MailAddressType { get; set; }
        string MailAddress { get; set; }
        string DisplayName { get; set; }

    }
}
