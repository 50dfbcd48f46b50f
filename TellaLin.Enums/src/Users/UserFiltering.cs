/*
 * User filter choices: CurrentUser is 0, AllUser is 1 and SelfDefined is 2.
 */
namespace TellaLin.Enums.Users
{
    public enum UserFiltering
    {
        CurrentUser,
        AllUser,
        SelfDefined
    }
}
