namespace TellaLin.UIDataModel.Reports
{
   /// <summary>
   /// Available report kinds. Append new values to keep stored or bound values valid.
   /// </summary>
   public enum ReportType
   {
      UserBased, 
      ProjectBased, 
      ProjectUserBased, 
      SummaryBased, 
      SummaryDetailBased, 
      AnonymizedSummaryDetailBased,
      ProjectTimesBased,
      DSGVO,
      ProjectMasterdata,
      CustomerMasterdata,
      UserMasterdata,
      UserAttendance,
      SalaryExport
   }
}
