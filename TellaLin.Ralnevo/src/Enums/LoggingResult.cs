#region Using Directives

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     An result of the TellaLin logging.
    /// </summary>
    public enum LoggingResult
    {
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The ok.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// The module not defined but found in bus
        /// </summary>
        ModuleNotDefinedButFoundInBus = 3,

        /// <summary>
        /// The module not found in list but found in bus
        /// </summary>
        ModuleNotFoundInListButFoundInBus = 4,

        /// <summary>
        /// The wrong communication password
        /// </summary>
        WrongCommunicationPassword = 5,

        /// <summary>
        /// The wrong login password
        /// </summary>
        WrongLoginPassword = 6,

        /// <summary>
        /// The wrong reader typ
        /// </summary>
        WrongReaderTyp = 7,

        /// <summary>
        /// The wrong module configuration
        /// </summary>
        WrongModuleConfiguration = 8,

        /// <summary>
        /// The module not found in list nor in bus
        /// </summary>
        ModuleNotFoundInListNorInBus = 9,

        /// <summary>
        /// The communication key was changed successfully.
        /// </summary>
        CommunicationKeyChanged = 10,

        /// <summary>
        /// The communication key was changed unsuccessfully.
        /// </summary>
        CommunicationKeyNotChanged = 11,

        /// <summary>
        /// The transponder was recognized as valid
        /// </summary>
        TransponderCorrect = 20,

        /// <summary>
        /// The transponder was recognized as invalid
        /// </summary>
        TransponderNotFound = 21,

        /// <summary>
        /// The transponder is recognized being locked
        /// </summary>
        TransponderLocked = 22,

        /// <summary>
        /// The transponder is valid but last login is outdated
        /// </summary>
        NoValidPeriod = 23,

        /// <summary>
        /// The transponder is valid but room is locked
        /// </summary>
        NoValidRoomFound = 24,

        /// <summary>
        /// The transponder is valid but time range is outdated
        /// </summary>
        NoValidTimeFrame = 25,

        /// <summary>
        /// The system waits for the pin to be entered
        /// </summary>
        WaitingForPin = 26,

        /// <summary>
        /// The entered pin does not match the pin associated with the transponder
        /// </summary>
        WrongPin = 27,

        /// <summary>
        /// Valid by threat Pin that is associated with the transponder
        /// </summary>
        ThreatCodeEntered = 28,

        /// <summary>
        /// Valid by entering example 4 digit pin
        /// </summary>
        PinEnteredCorrectly = 29,

        /// <summary>
        /// Valid by entering 00 + pin
        /// </summary>
        MasterPinEnteredCorectly = 30,

        /// <summary>
        /// Valid if entered pin is longer than 4 digits but pin is completely entered for example 00 + 4 digit pin
        /// </summary>
        PinTimedOut = 31,

        /// <summary>
        /// Master transponder -> every pin is valid
        /// </summary>
        MasterTransponderCorrect = 32,

        /// <summary>
        /// Only pin is valid and Transponder was not recognized
        /// </summary>
        OnlyPinEnteredCorrectly = 33,

        /// <summary>
        /// Transponder is valid but it was on the always online list
        /// </summary>
        OnlineTransponder = 34,

        /// <summary>
        /// Pin is valid but it was on the always online list and in case of Master-Pin sending to the server not working
        /// </summary>
        OnlinePin = 35,

        /// <summary>
        /// An openinging attempt was acknowledged as closing attempt
        /// </summary>
        ExecutedClosing = 36,

        /// <summary>
        /// The access control deactivated.
        /// </summary>
        AccessControlDeactivated = 100,

        /// <summary>
        ///  The access control can not process query
        /// </summary>
        AccessControlCanNotProcessQuery = 101,

        /// <summary>
        /// The access control need lists, lists was loaded autoatically
        /// </summary>
        AccessControlNeedLists = 102,

        /// <summary>
        /// The bus does not matches the setup
        /// </summary>
        BusNotMatchesSetup = 103,

        /// <summary>
        /// The time entry closed due to missing end
        /// </summary>
        TimeEntryClosedDueToMissingEnd = 1000,


        /// <summary>
        /// The time entry of previous day closed due to missing end
        /// </summary>
        TimeEntryOfPreviousDayClosedDueToMissingEnd = 1001,

        /// <summary>
        /// The time entry skiped due to missing start
        /// </summary>
        TimeEntrySkipedDueToMissingStart = 1002,

        /// <summary>
        /// The time entry unknown user
        /// </summary>
        TimeEntryUnknownUser = 1003,

        /// <summary>
        /// A raised temperature was logged.
        /// </summary>
        TemperatureRaised = 2000,

        GateLocked = 2001,

        FuelAvailable = 2002,
    }
}
