#region Using Directives

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     The type of the Ralnevo Device
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        ///     The type of the connected device is undefined.
        /// </summary>
        Undefined = -1,

        /// <summary>
        ///     The type of the device is PZE Master IV.
        /// </summary>
        PZEMasterIV = 0,

        /// <summary>
        ///     The type of the device is ZK Master IV.
        /// </summary>
        ZKMasterIV = 1,

        /// <summary>
        ///     The type of the device is BDE Master IV.
        /// </summary>
        BDEMasterIV = 2,

        /// <summary>
        ///     The type of the device is Mobil Master IV.
        /// </summary>
        MobilMasterIV = 3,

        /// <summary>
        ///     The type of the device is MDE Box IV.
        /// </summary>
        MDEBoxIV = 4,

        /// <summary>
        ///     The type of the device is AE Master IV.
        /// </summary>
        AEMasterIV = 5,

        /// <summary>
        ///     The type of the device is Timeboy IV.
        /// </summary>
        TimeboyIV = 6,

        /// <summary>
        ///     The type of the device is ExclusivLine IV.
        /// </summary>
        ExklusivLineIV = 7,

        /// <summary>
        ///     The type of the device is FlexMaster IV.
        /// </summary>
        FlexMasterIV = 8,

        /// <summary>
        ///     The type of the device is TimeboyMobil PZE.
        /// </summary>
        TimeboyMobilPZE = 9,

        /// <summary>
        ///     The type of the device is EVOLine 28.
        /// </summary>
        EVOLine28 = 10,

        /// <summary>
        ///     The type of the device is EVOLine 43.
        /// </summary>
        EVOLine43 = 11,

        /// <summary>
        ///     The type of the device is IPC Extension A.
        /// </summary>
        IPCExtensionA = 12,

        /// <summary>
        ///     The type of the device is IPC Extension B.
        /// </summary>
        IPCExtensionB = 13,

        /// <summary>
        ///     The type of the device is IPC Extension C.
        /// </summary>
        IPCExtensionC = 14,

        /// <summary>
        ///     The type of the device is IO Box.
        /// </summary>
        IOBox = 15,

        /// <summary>
        ///     The type of the device is ZK Box.
        /// </summary>
        ZKBox = 16,

        /// <summary>
        ///     The type of the device is mobil box.
        /// </summary>
        MobilBox = 17,

        /// <summary>
        ///     The type of the device is Docking (v2).
        /// </summary>
        DockingV2 = 18,

        /// <summary>
        ///     The type of the device is logger (v2).
        /// </summary>
        LoggerV2 = 19,

        /// <summary>
        ///     The type of the device is KYO.
        /// </summary>
        KYOOneloc = 20,

        /// <summary>
        ///     The type of the device is EVO Line 35 Universal.
        /// </summary>
        EVOLine35Universal = 21,

        /// <summary>
        ///     The type of the device is SAMS_OCL.
        /// </summary>
        SAMS_OCL         = 22,

        /// <summary>
        ///     The type of the device is EVO Line 35.
        /// </summary>
        EVOLine35        = 23,

        /// <summary>
        ///     The type of the device is EVO Agera.
        /// </summary>
        EVOAgera         = 24,

        /// <summary>
        ///     The type of the device is a Kyo Cnloc.
        /// </summary>
        KYOCenloc        = 25,

        /// <summary>
        ///     The type of the device is EVO Vario10.
        /// </summary>
        Vario10          = 26,

        /// <summary>
        ///     The type of the device is EVO Vario12.
        /// </summary>
        Vario12          = 27,

        /// <summary>
        ///     The type of the device is EVO Vario15.
        /// </summary>
        Vario15          = 28,


        // ReSharper disable once InconsistentNaming


        /// <summary>
        ///     The type of the device is EVO Vario17.
        /// </summary>
        Vario17          = 29,


        /// <summary>
        ///     The type of the device is IPC-Line 12.
        /// </summary>
        IPC_EVO_12_1     = 30,


        /// <summary>
        ///     The type of the device is IPC-Line 15.
        /// </summary>
        IPC_EVO_15       = 31,


        /// <summary>
        ///     The type of the device is IPC-Line 18(.5).
        /// </summary>
        IPC_EVO_18_5     = 32,


        /// <summary>
        ///     The type of the device is IPC-Line 24.
        /// </summary>
        IPC_EVO_24       = 33,


        /// <summary>
        ///     The type of the device is EVO IntegrA2.
        /// </summary>
        EVOIntera2       = 34,


        /// <summary>
        ///     The type of the device is EVO-Line 46.
        /// </summary>
        EVOLine46        = 35,



        /// <summary>
        ///     The type of the device is PZE Master Basic.
        /// </summary>
        PZEMasterBasic   = 1000
    }
}
