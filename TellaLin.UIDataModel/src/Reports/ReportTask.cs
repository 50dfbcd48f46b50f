/*
 * Adapts an existing IReportTask into a ReportEntity: every property here reads straight from the
 * wrapped task on each access, so nothing is copied.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.UIDataModel.Reports
{

    [Serializable]
	public class ReportTask : ReportEntity, IReportTask
	{
		/// <summary>
		/// A null task is not rejected when stored; it throws NullReferenceException on the first
		/// property read.
		/// </summary>
		private readonly IReportTask task;

		public ReportTask(IReportTask task)
		{
			this.task = task;
		}
	    /// <summary>
	    /// Replaces the base entity's identifier with the wrapped task's Id.
	    /// </summary>
	    public override Guid Id => task.Id;

	    public Guid ProjectId => task.ProjectId;

	    public Guid TaskId => task.TaskId;

	    public string TaskNameId => task.TaskNameId;

	    public string TaskDescription => task.TaskDescription;

	    public bool IsTaskDeleted => task.IsTaskDeleted;

	    public TimeEntryType Usage => task.Usage;

	    public double CostFactor => task.CostFactor;

	    public string TaskName => task.TaskName;

	    public string TaskCode => task.TaskCode;

	    public double WorktimeFactor => task.WorktimeFactor;

	    public string WorkTypeNo => task.WorkTypeNo;

	    public string OtherTypeNo => task.OtherTypeNo;

	    public TimeRestriction WorkTimeRestriction => task.WorkTimeRestriction;

	    public double? MaxTaskWorkingTimePerDay => task.MaxTaskWorkingTimePerDay;
    }
}
