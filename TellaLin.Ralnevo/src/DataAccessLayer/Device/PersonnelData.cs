using TellaLin.Ralnevo.DataAccessLayer.Ralnevo;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Stores PersonnelData
    /// </summary>
    public class PersonnelData
    {
        /// <summary>
        /// Transponder Id
        /// </summary>
        public string TransponderId { get; private set; }

        /// <summary>
        /// Username
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// User barcode
        /// </summary>
        public string UserBarcode { get; private set; }

        /// <summary>
        /// PersonnelData
        /// </summary>
        /// <param name="transponderId">transponder id</param>
        /// <param name="tellaLinUserName">user name</param>
        /// <param name="barcode">user barcode</param>
        public PersonnelData(string transponderId, string tellaLinUserName, string barcode)
        {
            // The transponder id is stored unchanged; only the name and the barcode are capped.
            this.TransponderId = transponderId;
            // A name longer than 40 characters becomes its first 36 characters plus " ...". A null
            // name stays null.
            this.UserName = tellaLinUserName.Limit(40);
            // The barcode is capped at 32 characters, so a long one keeps its first 28.
            this.UserBarcode = barcode.Limit(32);
        }
    }
}
