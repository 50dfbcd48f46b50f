/*
 * Two logon choices: an employee proposal or the employee logon name.
 */
namespace TellaLin.Enums.Configuration
{
    public enum LogonMethod
    {
        EmployeeProposal = 0,

        EmployeeLogonName = 1
    }
}
