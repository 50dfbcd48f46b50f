/*
 * Converts the query string that the terminal manager sends over HTTP into a table set stub
 * describing one booking: the transponder, time stamp, booking kind and optional project, task,
 * customer, serial number, temperature, state and reader. The query is first verified with
 * GetCheckSum, which sums the character codes of every value except "checksum"; only a matching
 * request is parsed further. A null result comes with the out flag: false means the request was
 * rejected (checksum mismatch or unknown Kennung), true means there was nothing usable. All
 * failures are logged through the injected log service rather than thrown.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Parses query string sent by the terminal manager, and performs a check sum
    /// </summary>
    public class PzeQueryParser : IPzeQueryParser
    {
        /// <summary>
        /// Supported date format 1
        /// </summary>
#pragma warning disable CA1307 // Specify StringComparison
        private const string SUPPORTED_DATE_FORMAT_1 = "yyyy-MM-dd_HH:mm:ss";
#pragma warning restore CA1307 // Specify StringComparison

        /// <summary>
        /// This is the only dependency. It receives every error and caught exception from parsing.
        /// </summary>
        private readonly ITechLogService loggingService;

        /// <summary>
        /// Initializes the instance
        /// </summary>
        public PzeQueryParser(ITechLogService loggingService)
        {
            this.loggingService = loggingService;
        }

        /// <summary>
        /// Takes a http query string and converts it into a PzeTableSet. Also performs a check sum.
        /// </summary>
        /// <param name="queryString">the query string</param>
        /// <param name="acceptSendRequest">false, if the request has been rejected</param>
        /// <returns>the table set or null</returns>
        [SuppressMessage("Catch", "CA1303:Methoden mit Literalzeichenfolgen nicht als lokalisierungsfähige Parameter übergeben.", Justification = "Debug messages are not localized")]
        [SuppressMessage("Catch", "CA1062:Für parametren die nicht externalisiert werden können eine Gültigkeitsprüfung durchführen", Justification = "Is checked on the caller side.")]
        public IPzeTableSet ParseTableSetRequest(NameValueCollection queryString, out bool acceptSendRequest)
        {
            // The flag starts true and is set false only for a checksum mismatch or an unknown
            // Kennung. An empty query, a missing transponder and an exception all return null with
            // the flag still true.
            acceptSendRequest = true;
            if (queryString == null || queryString.Count == 0)
            {
                // no more time entries or shadow data recognized!
                return null;
            }

            var tableSetStub = new PzeTableSetStub();

            try
            {
                // The sum is rendered in invariant culture and compared as an exact string. For
                // example, a computed 1234 only matches "1234", so a missing checksum field (null)
                // or "01234" counts as a mismatch.
                int calculatedCheckSum = GetCheckSum(queryString);
                string checksum = calculatedCheckSum.ToString(CultureInfo.InvariantCulture);
                if (queryString["checksum"] != checksum)
                {
                    this.loggingService.LogError(GetType(), String.Format("Checksums did not match (hardware = {0}) != (expected = {1})", queryString["checksum"], checksum));
                    acceptSendRequest = false;
                    return null;
                }

                // This value must be non-blank. Without it the method returns null before the time
                // stamp or any other field is read.
                tableSetStub.TransponderId = queryString["Ausweis_NR"];
                if (String.IsNullOrWhiteSpace(tableSetStub.TransponderId))
                {
                    this.loggingService.LogError(GetType(), String.Format("Field Ausweis_Nr has an unexpected value."));
                    return null;
                }

                // Example (european): DatumUhrzeit=26.08.2010 14:15:30
                // Example (US): DatumUhrzeit=08/26/2010 2:15:30 PM
                string dateTime = queryString["DatumUhrzeit"].Trim();
                // Several date parses are tried in order: first the fixed format, for example
                // "2010-08-26_14:15:30", then the short date plus long time pattern of the current
                // culture and of the thread's UI culture, and finally a lenient parse. If all of
                // them fail, the FormatException is caught below. A missing DatumUhrzeit makes the
                // Trim above throw and also ends in the catch.
                DateTime loggedTime;
                if (!DateTime.TryParseExact(dateTime, SUPPORTED_DATE_FORMAT_1, null, DateTimeStyles.AssumeLocal, out loggedTime))
                    if (!DateTime.TryParseExact(dateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out loggedTime))
                        if (!DateTime.TryParseExact(dateTime, Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AssumeLocal, out loggedTime))
                            if (!DateTime.TryParseExact(dateTime, Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern + " " + Thread.CurrentThread.CurrentUICulture.DateTimeFormat.LongTimePattern, Thread.CurrentThread.CurrentUICulture, DateTimeStyles.AssumeLocal, out loggedTime))
                                if (!DateTime.TryParse(dateTime, out loggedTime))
                                    throw new FormatException(string.Format("Could not parse date/time {0}", dateTime));

                tableSetStub.LoggedTime = loggedTime;
                string usage = queryString["Kennung"];
                // The match is exact and case-sensitive: K maps to Start, G to End, E to Entrance
                // and T to Temperature. A lowercase "k" or a missing Kennung rejects the request.
                switch (usage)
                {
                    case "K":
                        tableSetStub.Usage = TimeEntryUsage.Start;
                        break;
                    case "G":
                        tableSetStub.Usage = TimeEntryUsage.End;
                        break;
                    case "E":
                        tableSetStub.Usage = TimeEntryUsage.Entrance;
                        break;
                    case "T":
                        tableSetStub.Usage = TimeEntryUsage.Temperature;
                        break;
                    default:
                        loggingService.LogError(GetType(), String.Format("Field Kennung has an unexpected value."));
                        acceptSendRequest = false;
                        return null;
                }

                // Contains on AllKeys uses ordinary string equality, so the key must be spelled
                // exactly. The same presence check guards each optional field below, and absent
                // keys leave the stub's defaults untouched.
                if (Enumerable.Contains(queryString.AllKeys, "PRJ-ID"))
                {
                    var idValue = queryString["PRJ-ID"];
                    // If the conversion yields Guid.Empty, the raw value is kept as a barcode
                    // instead. Task and customer IDs follow the same rule, so each of them ends up
                    // as either a non-empty Guid or a barcode.
                    tableSetStub.ProjectId = GuidHelper.ConvertStringToGuid(idValue);
                    if (tableSetStub.ProjectId == Guid.Empty)
                    {
                        tableSetStub.ProjectBarcode = queryString["PRJ-ID"];
                    }
                }

                if (Enumerable.Contains(queryString.AllKeys, "TSK-ID"))
                {
                    var idValue = queryString["TSK-ID"];
                    tableSetStub.TaskId = GuidHelper.ConvertStringToGuid(idValue);
                    if (tableSetStub.TaskId == Guid.Empty)
                    {
                        tableSetStub.TaskBarcode = queryString["TSK-ID"];
                    }
                }

                if (Enumerable.Contains(queryString.AllKeys, "CUS-ID"))
                {
                    var idValue = queryString["CUS-ID"];
                    tableSetStub.CustomerId = GuidHelper.ConvertStringToGuid(idValue);
                    if (tableSetStub.CustomerId == Guid.Empty)
                    {
                        tableSetStub.CustomerBarcode = queryString["CUS-ID"];
                    }
                }

                if (Enumerable.Contains(queryString.AllKeys, "SN"))
                {
                    tableSetStub.SerialNr = queryString["SN"];
                }

                if (Enumerable.Contains(queryString.AllKeys, "Temperatur"))
                {
                    // This applies the same Ω-to-° replacement that GetCheckSum makes before
                    // summing, so the stored text matches what the checksum covered.
                    tableSetStub.Temperature = queryString["Temperatur"].Replace("Ω", "°");
                }

                int state;
                if (Enumerable.Contains(queryString.AllKeys, "Status"))
                {
                    // A non-numeric Status is ignored without logging, and State keeps its
                    // default.
                    if (int.TryParse(queryString["Status"], out state))
                    {
                        tableSetStub.State = state;
                    }
                }

                if (Enumerable.Contains(queryString.AllKeys, "TM"))
                {
                    tableSetStub.EntranceReader = queryString["TM"];
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an unparseable date or a null value hitting Replace in
                // GetCheckSum, is logged and turns into a null result with the flag left true.
                this.loggingService.LogException(GetType(), ex);
                return null;
            }
            return tableSetStub;
        }

        /// <summary>
        /// Takes a http query string and calculates a checksum.
        /// </summary>
        /// <param name="collection">the query string</param>
        /// <returns>the checksum</returns>
        [SuppressMessage("Code Quality", "IDE0045:Do not suggest ternary operation", Justification = "OK")]
        [SuppressMessage("Catch", "CA1062:Für parametren die nicht externalisiert werden können eine Gültigkeitsprüfung durchführen", Justification = "Collection will not be null when method is called.")]
        public int GetCheckSum(NameValueCollection collection)
        {
            // The sum covers values only, never keys. For example, the values "K" and "12" give 75
            // + 49 + 50 = 174.
            int calculatedCheckSum = 0;
            if (collection == null || collection.Keys.Count == 0)
            {
                return calculatedCheckSum;
            }

            // Indexing by position returns all values stored under that key, joined with commas,
            // so repeated keys and their separating commas add to the sum. A null value would
            // throw at the Replace below.
            for (int i = 0; i < collection.Keys.Count; i++)
            {
                if (collection.GetKey(i) == "checksum")
                {
                    // do not add to check sum
                    continue;
                }

                var value = collection[i];
                // Look for Ohm symbol which was replaced by the Terminal Manager
                value = value.Replace("Ω", "°");

                for (int j = 0; j < value.Length; j++)
                {
                    // Each UTF-16 char adds its code unit value. After the replacement, an
                    // incoming Ω (937) counts as ° (176), so both spellings yield the same sum.
                    calculatedCheckSum += value[j];
                }
            }
            return calculatedCheckSum;
        }
    }
}
