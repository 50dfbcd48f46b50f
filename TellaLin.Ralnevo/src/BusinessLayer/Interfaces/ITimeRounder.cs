namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    ///     A time rounder is used to round the time after the logging of tansponders.
    /// </summary>
    public interface ITimeRounder
    {
        /// <summary>
        /// Rounds the kommen buchung.
        /// </summary>
        /// <param name="timeToRoundUp">  The time to round up. </param>
        /// <param name="roundPrecisionInMinutes"> The round precision in minutes. </param>
        /// <param name="karenzzeit">     The karenzzeit in minutes. </param>
        DateTime RoundKommenBuchung(DateTime timeToRoundUp, int roundPrecisionInMinutes, int karenzzeit);

        /// <summary>
        /// Rounds the gehen buchung.
        /// </summary>
        /// <param name="timeToRoundUp">  The time to round up. </param>
        /// <param name="roundPrecisionInMinutes"> The round precision in minutes. </param>
        /// <param name="karenzzeit">     The karenzzeit in minutes. </param>
        DateTime RoundGehenBuchung(DateTime timeToRoundUp, int roundPrecisionInMinutes, int karenzzeit);
    }
}
