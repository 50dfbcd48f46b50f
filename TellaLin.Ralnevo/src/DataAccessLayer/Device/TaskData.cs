using TellaLin.Ralnevo.DataAccessLayer.Ralnevo;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Store TaskData
    /// </summary>
    public class TaskData
    {
        /// <summary>
        /// ProjectBarcode
        /// </summary>
        public string ProjectBarcode { get; private set; }

        /// <summary>
        /// TaskBarcode
        /// </summary>
        public string TaskBarcode { get; private set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// TaskData
        /// </summary>
        /// <param name="projectBarcode">project barcode</param>
        /// <param name="taskBarcode">task barcode</param>
        /// <param name="name">name</param>
        public TaskData(string projectBarcode, string taskBarcode, string name)
        {
            // Both barcodes are capped at 32 characters, so a long one keeps its first 28 plus "
            // ...".
            this.ProjectBarcode = projectBarcode.Limit(32);
            this.TaskBarcode = taskBarcode.Limit(32);
            // The name is capped at 40 characters. Null values stay null.
            this.Name = name.Limit(40);
        }
    }
}
