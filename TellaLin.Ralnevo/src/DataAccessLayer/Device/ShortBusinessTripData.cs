using PrilaVia.Utils;
using TellaLin.Ralnevo.DataAccessLayer.Ralnevo;
using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Stores short task entries
    /// </summary>
    public class ShortBusinessTripData
    {
        /// <summary>
        /// Initializes an instance of the ShortBusinessTripData class
        /// </summary>
        /// <param name="taskId">the task id</param>
        /// <param name="description">description of the task</param>
        public ShortBusinessTripData(Guid taskId, string description)
        {
            // The task id is kept only as the string made by GuidHelper.ConvertGuidToRawString,
            // not as the Guid.
            this.TaskId = GuidHelper.ConvertGuidToRawString(taskId);
            // The description is stored without Limit, so it keeps its full length, unlike the
            // names on the other device records.
            this.Description = description;
        }

        /// <summary>
        /// the task id as string
        /// </summary>
        public string TaskId { get; private set; }

        /// <summary>
        /// description of the task
        /// </summary>
        public string Description { get; private set; }
    }
}
