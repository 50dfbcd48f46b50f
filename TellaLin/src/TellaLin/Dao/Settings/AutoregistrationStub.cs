/*
 * Settable implementation of IAutoregistration holding whether autoregistration is allowed, the
 * default user rights and automatic licensing.
 */
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Settings
{
    public class AutoregistrationStub : IAutoregistration
    {
        public bool IsAutoregistrationAllowed { get; set; }
        public UserRights DefaultUserRights { get; set; }
        public bool IsAutomaticLicensing { get; set; }
    }
}
