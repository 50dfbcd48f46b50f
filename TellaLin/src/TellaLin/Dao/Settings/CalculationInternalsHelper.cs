/*
 * Overbooking applies to a date only when it is at or after OverbookingIsAllowedSince; a null
 * date, null internals or a null start date gives false.
 */
using System;

namespace TellaLin.Dao.Settings
{
    public static class CalculationInternalsHelper
    {
        public static bool IsOverbookingAllowedFor(this ICalculationInternals internals, DateTime? date)
        {
            if (date == null)
            {
                return false;
            }

            return date >= (internals?.OverbookingIsAllowedSince);
        }
    }
}
