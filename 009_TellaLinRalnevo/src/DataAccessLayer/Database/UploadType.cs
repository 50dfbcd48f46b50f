namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Used to determine which kind of element should be uploaded.
    /// </summary>
    public enum UploadType
    {
        /// <summary>
        /// Undefined has to be set if someething goes wrong while identifying the transaction or if the upload is not a valid upload type.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Transponder has to be set if a Transponder is uploaded to the System. 
        /// This will normally happen if an employee is added to the system or if the Transponder of an employee should be changed.
        /// If this Value is set, then all other Properties are malformed to this type.
        /// </summary>
        Transponder = 1,

        /// <summary>
        /// Infotext has to be set, if the Infotext Element has been uploaded to the system. 
        /// This Element is used to add Infotexts which should be displayed on the devices.
        /// If this Element is set, then all other Properties are malformed to this type.
        /// </summary>
        Infotext = 2,

        /// <summary>
        /// Balances has to be set, if an Balances Element has been uploaded to the system.
        /// This Element is probably used to set vacations and all other compensations and balances.
        /// If this Element is set, then all other Properties are malformed to this type.
        /// </summary>
        Balances = 3,

        /// <summary>
        /// ShortBusinessTrip has to be set, if an ShortBusinessTrip Element has been uploaded to teh system.
        /// This ELement is used to make a short business entry into the System.
        /// If this Element is set, then all other Properties are malformed to this type.
        /// </summary>
        ShortBusinessTrip = 4
    }
}
