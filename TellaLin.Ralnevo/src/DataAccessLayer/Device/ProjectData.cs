using TellaLin.Ralnevo.DataAccessLayer.Ralnevo;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Stores ProjectData
    /// </summary>
    public class ProjectData
    {
        /// <summary>
        /// Transponder Id
        /// </summary>
        public string TransponderId { get; private set; }

        /// <summary>
        /// ProjectBarcode
        /// </summary>
        public string ProjectBarcode { get; private set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// ProjectData
        /// </summary>
        /// <param name="transponderId">transponder id</param>
        /// <param name="projectBarcode">project barcode</param>
        /// <param name="name">name</param>
        public ProjectData(string transponderId, string projectBarcode, string name)
        {
            // The transponder id is stored unchanged; only the barcode and the name are capped.
            this.TransponderId = transponderId;
            // A barcode longer than 32 characters becomes its first 28 characters plus " ...". A
            // null barcode stays null.
            this.ProjectBarcode = projectBarcode.Limit(32);
            // The name is capped at 40 characters.
            this.Name = name.Limit(40);
        }
    }
}
