/*
 * Settings contract with two read-write flags and a default UserRights value.
 */
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Settings
{
    public interface IAutoregistration
    {
        bool IsAutoregistrationAllowed { get; set; }
        UserRights DefaultUserRights { get; set; }
        bool IsAutomaticLicensing { get; set; }
    }
}
