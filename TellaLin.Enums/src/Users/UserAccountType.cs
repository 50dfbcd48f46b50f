/*
 * None is -1, so UserAccount is 0 and is the default value.
 */
namespace TellaLin.Enums.Users
{
    public enum UserAccountType
    {
        None = -1,
        UserAccount,
        TechincalAccount
    }
}
