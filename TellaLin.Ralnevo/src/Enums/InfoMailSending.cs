#region Using Directives

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     An info mail sending.
    /// </summary>
    public enum InfoMailSending
    {
        /// <summary>
        ///     Do not send mails at all.
        /// </summary>
        DontSendMails = 0,

        /// <summary>
        ///     Send mails to managers.
        /// </summary>
        SendToManagers = 1,

        /// <summary>
        ///     Send mails to a specific mail address.
        /// </summary>
        SendToSpecificMail = 2
    }
}
