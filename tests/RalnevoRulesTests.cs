/*
 * Checks the terminal record parser and the booking rounder without a host or a database. Test
 * records are built as name-value collections and signed with a checksum from the same parser, so
 * a test can either keep a record valid or spoil one field. Each rounding case runs one time
 * through both the come rounding and the go rounding.
 */
using System;
using System.Collections.Specialized;
using PrilaVia.Utils.Logging;
using TellaLin.Ralnevo.BusinessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.Enums;
using Xunit;

namespace TellaLin.Tests
{
    public class RalnevoRulesTests
    {
        /// <summary>
        /// The one parser both signs the records in Record and parses them, so their checksum
        /// matches unless a test changes it.
        /// </summary>
        private readonly PzeQueryParser parser = new PzeQueryParser(new TechLogService());

        private NameValueCollection Record(string usage)
        {
            var record = new NameValueCollection { { "Ausweis_NR", "0001" }, { "DatumUhrzeit", "2026-12-14_08:01:30" }, { "Kennung", usage }, { "table", "PZE" } };
            // The checksum is computed over the four fields first and then added as the last key.
            record.Add("checksum", parser.GetCheckSum(record).ToString());
            return record;
        }

        [Fact]
        public void RecordWithItsChecksumIsParsed()
        {
            var tableSet = parser.ParseTableSetRequest(Record("K"), out var accepted);

            Assert.True(accepted);
            Assert.Equal("0001", tableSet.TransponderId);
            Assert.Equal(new DateTime(2026, 12, 14, 8, 1, 30), tableSet.LoggedTime);
            Assert.Equal(TimeEntryUsage.Start, tableSet.Usage);
            // Usage code "K" parses to Start and "G" to End.
            Assert.Equal(TimeEntryUsage.End, parser.ParseTableSetRequest(Record("G"), out _).Usage);
        }

        [Fact]
        public void RecordWithAnotherChecksumOrUsageIsRefused()
        {
            var record = Record("K");
            // Overwriting the computed checksum with "1" makes the parser return null and report
            // the record as not accepted.
            record["checksum"] = "1";
            Assert.Null(parser.ParseTableSetRequest(record, out var accepted));
            Assert.False(accepted);

            // An unknown usage code "X" is refused even though its checksum was computed
            // correctly.
            Assert.Null(parser.ParseTableSetRequest(Record("X"), out _));
        }

        /// <summary>
        /// Example: 08:03 with precision 15 and grace 5 rounds to 08:00 for both come and go. With
        /// grace 0, 16:52 rounds up to 17:00 for come and down to 16:45 for go.
        /// </summary>
        [Theory]
        [InlineData("08:03", 15, 5, "08:00", "08:00")]
        [InlineData("08:12", 15, 5, "08:15", "08:15")]
        [InlineData("16:58:40", 1, 5, "16:58", "16:58")]
        [InlineData("16:52", 15, 0, "17:00", "16:45")]
        public void BookingsRoundToThePrecisionWithinTheGraceTime(string time, int precision, int grace, string come, string go)
        {
            var rounder = new TimeRounder();
            var day = new DateTime(2026, 12, 14);
            var at = day + TimeSpan.Parse(time);

            Assert.Equal(day + TimeSpan.Parse(come), rounder.RoundKommenBuchung(at, precision, grace));
            Assert.Equal(day + TimeSpan.Parse(go), rounder.RoundGehenBuchung(at, precision, grace));
        }
    }
}
