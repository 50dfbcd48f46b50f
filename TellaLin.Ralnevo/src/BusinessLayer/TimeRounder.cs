/*
 * Rounds Kommen and Gehen booking times to a grid of roundPrecisionInMinutes. Kommen bookings
 * round up and Gehen bookings round down, except when the time lies within karenzzeit minutes of
 * the grid point in the other direction. A precision of 1 skips the karenzzeit check and always
 * rounds down. karenzzeit is in minutes, and a value of zero or less disables it.
 */
using PrilaVia.Utils;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;

namespace TellaLin.Ralnevo.BusinessLayer
{
    public class TimeRounder : ITimeRounder
    {
        public System.DateTime RoundKommenBuchung(System.DateTime timeToRound, int roundPrecisionInMinutes, int karenzzeit)
        {
            if (roundPrecisionInMinutes == 1)
            {
                return timeToRound.Date.Add(TimeHelper.RoundDown(timeToRound.TimeOfDay, roundPrecisionInMinutes));
            }

            // Example with precision 15 and karenzzeit 3, assuming RoundDown gives 08:00: 08:02 is
            // before 08:03, so the result is 08:00. 08:04 falls outside that window and goes
            // through RoundUp instead.
            if (karenzzeit > 0)
            {
                System.TimeSpan roundedTime = TimeHelper.RoundDown(timeToRound.TimeOfDay, roundPrecisionInMinutes);

                if ((timeToRound.TimeOfDay >= roundedTime) && (timeToRound.TimeOfDay < roundedTime.Add(new System.TimeSpan(0, karenzzeit, 0))))
                {
                    return timeToRound.Date.Add(roundedTime);
                }
            }

            // Because the rounded span is added to the date, a rounded-up value of 24:00 becomes
            // midnight of the next day.
            System.TimeSpan roundedTimeUp = TimeHelper.RoundUp(timeToRound.TimeOfDay, roundPrecisionInMinutes);
            return timeToRound.Date.Add(roundedTimeUp);
        }

        public System.DateTime RoundGehenBuchung(System.DateTime timeToRound, int roundPrecisionInMinutes, int karenzzeit)
        {
            if (roundPrecisionInMinutes == 1)
            {
                return timeToRound.Date.Add(TimeHelper.RoundDown(timeToRound.TimeOfDay, roundPrecisionInMinutes));
            }

            if (karenzzeit > 0)
            {
                // Mirrors the Kommen case. With precision 15 and karenzzeit 3, and assuming
                // RoundUp gives 17:00, 16:58 lies within the three minutes before 17:00 and
                // becomes 17:00.
                System.TimeSpan roundedTime = TimeHelper.RoundUp(timeToRound.TimeOfDay, roundPrecisionInMinutes);

                if ((timeToRound.TimeOfDay <= roundedTime) && (timeToRound.TimeOfDay > roundedTime.Subtract(new System.TimeSpan(0, karenzzeit, 0))))
                {
                    return timeToRound.Date.Add(roundedTime);
                }
            }

            System.TimeSpan roundedTimeDown = TimeHelper.RoundDown(timeToRound.TimeOfDay, roundPrecisionInMinutes);
            return timeToRound.Date.Add(roundedTimeDown);
        }
    }
}
