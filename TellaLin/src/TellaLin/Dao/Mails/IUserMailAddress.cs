/*
 * Mail address given by user Guid instead of text, tagged by a MailAddressType.
 */
using System;
using TellaLin.Enums.Mails;

namespace TellaLin.Dao.Mails
{
    public interface IUserMailAddress
    {
        MailAddressType MailAddressType { get; set; }
        Guid UserId { get; set; }

    }
}
