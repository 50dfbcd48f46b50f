namespace TellaLin.Enums.TimeEntries
{
    using System;

    /// <summary>
    /// The time Entry type.
    /// </summary>
    [Serializable]
    public enum TimeEntryType : int
    {
        /// <summary>
        /// <strong>0</strong>: presence time while working.
        /// </summary>
        WorkTime,
        /// <summary>
        /// <strong>1</strong>: driving time to or within customer site.
        /// </summary>
        DrivingTime,
        /// <summary>
        /// <strong>2</strong>: leave from work.
        /// </summary>
        Leave,
        /// <summary>
        /// <strong>3</strong>: sickness leave.
        /// </summary>
        Sickness,
        /// <summary>
        /// <strong>4</strong>: taking overtime results in leave.
        /// </summary>
        TakeOvertime,
        /// <summary>
        /// <strong>5</strong>: emergency leave.
        /// </summary>
        SpecialLeave,
        /// <summary>
        /// Values continue implicitly: OfficialBankHoliday is 6, through CutTime at 12.
        /// </summary>
        OfficialBankHoliday,
        Weekend,
        Weekday,
        MissingWorkday,
        SicknessNotPaid,
        Absence,
        /// <summary>
        /// OnCallService is 13 only because CutTime is 12; inserting a member above shifts it.
        /// </summary>
        CutTime,
        /// <summary>
        /// <strong>13</strong>: counting as work time
        /// </summary>
        OnCallService,
        Correction,
        Demitted,
        Continued,
        Refused,
    }
}
