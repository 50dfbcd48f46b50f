/*
 * Names the user grid columns. Values are implicit, numbered in declaration order from zero.
 */
namespace TellaLin.UIDataModel.Grids
{
   public enum UserColumn
   {
      LogonName,
      Md5PassHash,
      UserName,
      Rights,
      IsSelfEmployed,
      IsOvertimeRestricted,
      IsOvertimePaid,
      PreviousOvertime,
      PreviousSickDays,
      DefaultBeginOfWork
   }
}
