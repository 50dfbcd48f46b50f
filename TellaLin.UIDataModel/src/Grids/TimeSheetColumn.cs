/*
 * Names the time sheet grid columns. TimeSheetColumns uses each member's numeric value as its
 * default display index, so this declaration order, with Date first, is the initial column order.
 */
namespace TellaLin.UIDataModel.Grids
{
   public enum TimeSheetColumn
   {
      Date,
      Day,
      Paid,
      Description,
      ProjectDisplayName,
      Project,
      ProjectDescription,
      Task,
      TaskId,
      TaskDescription,
      Start,
      LogonOrigin,
      LogonGeoAddress,
      End,
      LogoffOrigin,
      LogoffGeoAddress,
      Worktime,
      CutTime,
      Break,
      Leave,
      Overtime,
      Sick,
      Journey,
      OnCallService,
      CustomerName,
      CustomerRefNr,
      IsImportant,
      IsOnSite,
      IsNotInvoiced,
      Created,
      CreatedBy,
      LastUpdate,
      LastUpdateBy
   }
}
