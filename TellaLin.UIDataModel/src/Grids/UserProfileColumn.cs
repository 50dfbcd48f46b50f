/*
 * Names the user profile grid columns, covering logon data, contract, overtime limits and leave
 * values. Members are numbered implicitly in declaration order.
 */
namespace TellaLin.UIDataModel.Grids
{
   public enum UserProfileColumn
   {
      LogonName,
      Password,
      UserName,
      Email,
      Rights,
      PersonnelNumber,
      UserCode,
      ChargingJourneyTime,
      Country,
      Region,
      WorkContract,
      OvertimeCutMode,
      OvertimeStartsAt,
      MaximumOvertime,
      IsOvertimeAboveLimitPaid,
      LeaveCarryForward,
      LeaveExpiration,
      AnnualLeaveAsDays,
      PreviousOvertime,
      PreviousSickdays,
      PreviousLeaveAsDays
   }
}
