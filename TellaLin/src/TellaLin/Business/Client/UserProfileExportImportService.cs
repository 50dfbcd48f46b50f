/*
 * Converts user profile records to and from rows of localized text for spreadsheet-style export
 * and import, with one string per chosen column. ExportToLine walks the requested columns in order
 * and renders each field, turning enum values into display text through the paired lookup lists.
 * ImportFromLine reads a sequence of header columns against one row of values by position and
 * fills a fresh DTO that starts from fixed defaults. The same lookup lists serve both directions,
 * so text written by export can be matched back to its enum on import, while GetHeaderValue
 * supplies the localized column titles. InitBinding registers the class once as a singleton in the
 * IoC kernel, so its interface resolves to one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Enums.Users;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.Wpf.Common.UI.Service;

namespace TellaLin.Business.Client
{
    /// <summary>
    /// The export, import and header switches each cover the same UserProfileColumn values; a new
    /// column needs a case in all three, or each of them throws ArgumentOutOfRangeException when it
    /// meets that column.
    /// </summary>
    public class UserProfileExportImportService : BaseExportImportService<UserProfileColumn, UserProfileDataDto>, IUserProfileExportImportService
    {
        #region const lists of values

        /// <summary>
        /// Pairs each UserRights value with its localized text. Export picks the text by enum with
        /// First, so a UserRights value missing here makes ExportToLine throw
        /// InvalidOperationException. Import matches the text case-insensitively under the current
        /// culture and falls back to View when nothing matches.
        /// </summary>
        private readonly List<Tuple<UserRights, string>> userRightsList = new List<Tuple<UserRights, string>>
        {
            new Tuple<UserRights, string>(UserRights.None, UserResource.None),
            new Tuple<UserRights, string>(UserRights.View, UserResource.View),
            new Tuple<UserRights, string>(UserRights.Edit, UserResource.Edit),
            new Tuple<UserRights, string>(UserRights.Full, UserResource.Full),
            new Tuple<UserRights, string>(UserRights.HumanResourceAndProjectManager, UserResource.HumanResourceAndProjectManager),
            new Tuple<UserRights, string>(UserRights.HumanResource, UserResource.HumanResource),
            new Tuple<UserRights, string>(UserRights.PrivacyOfficer, UserResource.PrivacyOfficer),
            new Tuple<UserRights, string>(UserRights.Admin, UserResource.Admin),
        };
        /// <summary>
        /// Same enum-to-text pattern for work contracts; on import, text that matches no entry
        /// becomes Employee, the value the import DTO starts with anyway.
        /// </summary>
        private readonly List<Tuple<WorkContract, string>> workContractList = new List<Tuple<WorkContract, string>>
        {
            new Tuple<WorkContract, string>(WorkContract.Employee, UserResource.Employee),
            new Tuple<WorkContract, string>(WorkContract.Freelancer, UserResource.Freelancer),
            new Tuple<WorkContract, string>(WorkContract.Shiftworker, UserResource.Shiftworker),
            new Tuple<WorkContract, string>(WorkContract.Wageworker, UserResource.Wageworker),
        };
        /// <summary>
        /// On import, text that matches no overtime cut mode becomes NoCut, which is also the
        /// starting value.
        /// </summary>
        private readonly List<Tuple<OvertimeCutMode, string>> overtimeCutModeList = new List<Tuple<OvertimeCutMode, string>>
        {
            new Tuple<OvertimeCutMode, string>(OvertimeCutMode.Cumulative, UserResource.Cumulative),
            new Tuple<OvertimeCutMode, string>(OvertimeCutMode.Monthly, UserResource.Monthly),
            new Tuple<OvertimeCutMode, string>(OvertimeCutMode.NoCut, UserResource.NoCut),
        };
        /// <summary>
        /// Month texts are the same resources as in leaveExpirationList, so one cell text maps to
        /// the month of whichever list its column uses; text that matches nothing becomes January
        /// on import.
        /// </summary>
        private readonly List<Tuple<LeaveCarryForward, string>> leaveCarryForwardList = new List<Tuple<LeaveCarryForward, string>>
        {
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.January, UserResource.January),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.February, UserResource.February),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.March, UserResource.March),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.April, UserResource.April),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.May, UserResource.May),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.June, UserResource.June),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.July, UserResource.July),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.August, UserResource.August),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.September, UserResource.September),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.October, UserResource.October),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.November, UserResource.November),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.December, UserResource.December),
            new Tuple<LeaveCarryForward, string>(LeaveCarryForward.Never, UserResource.Never),
        };
        /// <summary>
        /// On import, text that matches nothing becomes Never, the same value the import DTO starts
        /// with.
        /// </summary>
        private readonly List<Tuple<LeaveExpiration, string>> leaveExpirationList = new List<Tuple<LeaveExpiration, string>>
        {
            new Tuple<LeaveExpiration, string>(LeaveExpiration.January, UserResource.January),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.February, UserResource.February),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.March, UserResource.March),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.April, UserResource.April),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.May, UserResource.May),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.June, UserResource.June),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.July, UserResource.July),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.August, UserResource.August),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.September, UserResource.September),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.October, UserResource.October),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.November, UserResource.November),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.December, UserResource.December),
            new Tuple<LeaveExpiration, string>(LeaveExpiration.Never, UserResource.Never),
        };

        #endregion

        /// <summary>
        /// Static, so it is shared by all instances and repeat calls to InitBinding return without
        /// binding again.
        /// </summary>
        private static bool isInitialized;
        public static void InitBinding()
        {
            if (isInitialized)
                return;
            // InSingletonScope makes every resolution of IUserProfileExportImportService from the
            // kernel return the same instance; this class only reads its lookup lists, so sharing
            // them is harmless here.
            IoC.Kernel.Bind<IUserProfileExportImportService>().To(typeof(UserProfileExportImportService)).InSingletonScope();
            // Set only after Bind returns, so if Bind throws the flag stays false and a later call
            // tries again.
            isInitialized = true;
        }

        #region exporting

        /// <summary>
        /// Returns exactly one string per entry in userProfileColumns, in the same order, so the
        /// cells line up with header texts built from the same column sequence; a repeated column
        /// gives a repeated cell. Only the two arguments are null-checked: Profile, Details,
        /// Defaults and Rights are read directly, and a null one throws NullReferenceException as
        /// soon as a column needs it.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<UserProfileColumn> userProfileColumns, UserProfileDataDto userProfileData, ViewingSystem viewingSystem)
        {
            if (userProfileColumns == null)
                throw new ArgumentNullException("userProfileColumns");
            if (userProfileData == null)
                throw new ArgumentNullException("userProfileData");

            var lineList = new List<string>();
            foreach (var columnEnum in userProfileColumns)
            {
                switch (columnEnum)
                {
                    case UserProfileColumn.LogonName:
                        lineList.Add(userProfileData.Profile.LogonName);
                        break;
                    // The cell holds only a yes or no marker for whether a password exists, never
                    // the password itself, which is why ImportFromLine has to tell these markers
                    // apart from real password text.
                    case UserProfileColumn.Md5PassHash:
                        // passwort set
                        lineList.Add(userProfileData.IsPasswordSet ? CoreResource.Yes : CoreResource.NoLined);
                        break;
                    case UserProfileColumn.UserName:
                        lineList.Add(userProfileData.Profile.UserName);
                        break;
                    case UserProfileColumn.Email:
                        lineList.Add(userProfileData.Details.Email);
                        break;
                    case UserProfileColumn.Rights:
                        lineList.Add(userRightsList.First(ur => ur.Item1 == userProfileData.Rights.UserRights).Item2);
                        break;
                    case UserProfileColumn.PersonnelNumber:
                        lineList.Add(userProfileData.Details.PersonnelNumber);
                        break;
                    case UserProfileColumn.UserCode:
                        lineList.Add(userProfileData.Details.UserCode);
                        break;
                    case UserProfileColumn.ChargingJourneyTime:
                        // "N2" formats with the current culture, two decimals and group
                        // separators, e.g. 1234.5 becomes "1,234.50" under en-US; double.TryParse
                        // on import accepts thousands separators, so under the same culture this
                        // reads back as 1234.5.
                        lineList.Add(userProfileData.Details.ChargingJourneyTime.ToString("N2"));
                        break;
                    case UserProfileColumn.Country:
                        // A null Country or Region exports as an empty cell, which import skips,
                        // leaving the new empty CountryDto or RegionDto with no name.
                        lineList.Add(userProfileData.Details.Country != null ? userProfileData.Details.Country.Name : string.Empty);
                        break;
                    case UserProfileColumn.Region:
                        lineList.Add(userProfileData.Details.Region != null ? userProfileData.Details.Region.Name : string.Empty);
                        break;
                    case UserProfileColumn.WorkContract:
                        lineList.Add(workContractList.First(ur => ur.Item1 == userProfileData.Details.WorkContract).Item2);
                        break;
                    case UserProfileColumn.OvertimeCutMode:
                        lineList.Add(overtimeCutModeList.First(ur => ur.Item1 == userProfileData.Details.OvertimeCutMode).Item2);
                        break;
                    case UserProfileColumn.OvertimeStartsAt:
                        lineList.Add(userProfileData.Details.OvertimeStartsAt.ToString("N2"));
                        break;
                    case UserProfileColumn.MaximumOvertime:
                        lineList.Add(userProfileData.Details.MaximumOvertime.ToString("N2"));
                        break;
                    case UserProfileColumn.IsOvertimeAboveLimitPaid:
                        lineList.Add(userProfileData.Details.IsOvertimeAboveLimitPaid ? CoreResource.Yes : CoreResource.NoLined);
                        break;
                    case UserProfileColumn.LeaveCarryForward:
                        lineList.Add(leaveCarryForwardList.First(ur => ur.Item1 == userProfileData.Details.LeaveCarryForward).Item2);
                        break;
                    case UserProfileColumn.LeaveExpiration:
                        lineList.Add(leaveExpirationList.First(ur => ur.Item1 == userProfileData.Details.LeaveExpiration).Item2);
                        break;
                    case UserProfileColumn.AnnualLeaveAsDays:
                        // "G" writes no fixed decimal places, e.g. 30 becomes "30" and 27.5
                        // becomes "27.5", unlike the "N2" columns.
                        lineList.Add(userProfileData.Details.AnnualLeaveAsDays.ToString("G"));
                        break;
                    case UserProfileColumn.PreviousOvertime:
                        lineList.Add(userProfileData.Defaults.PreviousOvertime.ToString("N2"));
                        break;
                    case UserProfileColumn.PreviousSickDays:
                        lineList.Add(userProfileData.Defaults.PreviousSickdays.ToString("N2"));
                        break;
                    case UserProfileColumn.PreviousLeaveAsDays:
                        // Exports the total leave carried over: with SpecifyAdditionalLeave it is
                        // annual plus additional leave, e.g. 30 + 5 gives "35"; with any other
                        // setting it is RemainingLeaveAsDays as stored. Import splits this total
                        // back using the row's annual leave.
                        lineList.Add((userProfileData.Defaults.LeaveSettting == LeaveSettting.SpecifyAdditionalLeave
                                ? userProfileData.Details.AnnualLeaveAsDays + userProfileData.Defaults.AdditionalLeaveAsDays
                                : userProfileData.Defaults.RemainingLeaveAsDays)
                            .ToString("G"));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return lineList;
        }

        #endregion
        #region importing
        /// <summary>
        /// Builds a new DTO from one value row, pairing each header column with the value at the
        /// same index. Cells past the shorter of the two sequences are ignored; empty cells,
        /// unparseable numbers and unmatched texts all leave the starting value in place. The
        /// method throws only for a null argument or a header column with no case. A column
        /// repeated in the header is applied in order, so its later cell wins.
        /// </summary>
        public override UserProfileDataDto ImportFromLine(IEnumerable<UserProfileColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            if (headerColumns == null)
                throw new ArgumentNullException("headerColumns");
            if (valueColumns == null)
                throw new ArgumentNullException("valueColumns");
            // Each sequence is copied to an array once, so it is enumerated only once and can then
            // be indexed by position.
            var headerColumnArray = headerColumns.ToArray();
            var valueArray = valueColumns.ToArray();
            // E.g. 5 header columns and 3 values: only the first three columns are read, and the
            // fields of the other two keep their starting values.
            var headerAndValueLength = Math.Min(headerColumnArray.Length, valueArray.Length);

            // Starting values for anything a row leaves empty or unreadable. Country and Region
            // are created up front so their Name can be assigned without a null check. The
            // AnnualLeaveAsDays of 30 is what the PreviousLeaveAsDays split works with when the
            // row gives no annual leave. Fields not set here, such as MaximumOvertime, keep
            // whatever their DTO types initialise them to.
            var userProfileData = new UserProfileDataDto
            {
                Profile = new UserProfileDto(),
                Details = new UserProfileDetailsDto
                {
                    Country = new CountryDto(),
                    Region = new RegionDto(),
                    LeaveCarryForward = LeaveCarryForward.January,
                    AnnualLeaveAsDays = 30,
                    ChargingJourneyTime = 0,
                    IsOvertimeAboveLimitPaid = false,
                    LeaveExpiration = LeaveExpiration.Never,
                    OvertimeCutMode = OvertimeCutMode.NoCut,
                    OvertimeStartsAt = 0,
                    WorkContract = WorkContract.Employee
                },
                Defaults = new UserProfileDefaultsDto
                {
                    LeaveSettting = LeaveSettting.SpecifyAdditionalLeave,
                    AdditionalLeaveAsDays = 0
                },
                Rights = new UserProfileRightsDto
                {
                    UserRights = UserRights.View
                },
            };


            for (var columnIndex = 0; columnIndex < headerAndValueLength; columnIndex++)
            {
                // Skipping null or empty cells here lets every case below call methods on the
                // value without a null check, and it means a blank cell never overwrites a
                // starting value.
                if (string.IsNullOrEmpty(valueArray[columnIndex]))
                    continue;
                switch (headerColumnArray[columnIndex])
                {
                    case UserProfileColumn.LogonName:
                        userProfileData.Profile.LogonName = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.Md5PassHash:
                        // A cell counts as a new password only when it is none of the yes/no
                        // tokens in TrueStrings and FalseStrings, compared after upper-casing with
                        // the invariant culture. Re-importing an exported yes/no marker therefore
                        // leaves IsPasswordSet false and PasswordWriteOnly unset, while any other
                        // text, e.g. "secret1", is stored as given.
                        if (!TrueStrings.Contains(valueArray[columnIndex].ToUpperInvariant()) && !FalseStrings.Contains(valueArray[columnIndex].ToUpperInvariant()))
                        {
                            userProfileData.PasswordWriteOnly = valueArray[columnIndex];
                            userProfileData.IsPasswordSet = true;
                        }
                        break;
                    case UserProfileColumn.UserName:
                        userProfileData.Profile.UserName = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.Email:
                        userProfileData.Details.Email = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.Rights:
                        // Reverses the export lookup by comparing display text case-insensitively
                        // under the current culture; a misspelt or foreign right falls back to
                        // View instead of failing the row.
                        userProfileData.Rights.UserRights = userRightsList.FirstOrDefault(ur => string.Equals(ur.Item2, valueArray[columnIndex], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? UserRights.View;
                        break;
                    case UserProfileColumn.PersonnelNumber:
                        userProfileData.Details.PersonnelNumber = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.UserCode:
                        userProfileData.Details.UserCode = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.ChargingJourneyTime:
                        double chargingJourneyTime;
                        // double.TryParse without a format provider uses the current culture; on
                        // failure the field keeps its starting value of 0.
                        if (double.TryParse(valueArray[columnIndex], out chargingJourneyTime))
                        {
                            userProfileData.Details.ChargingJourneyTime = chargingJourneyTime;
                        }
                        break;
                    case UserProfileColumn.Country:
                        // Only Name is filled; the other members of the CountryDto created for the
                        // starting values are left as they were.
                        userProfileData.Details.Country.Name = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.Region:
                        userProfileData.Details.Region.Name = valueArray[columnIndex];
                        break;
                    case UserProfileColumn.WorkContract:
                        userProfileData.Details.WorkContract = workContractList.FirstOrDefault(ur => string.Equals(ur.Item2, valueArray[columnIndex], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? WorkContract.Employee;
                        break;
                    case UserProfileColumn.OvertimeCutMode:
                        userProfileData.Details.OvertimeCutMode = overtimeCutModeList.FirstOrDefault(ur => string.Equals(ur.Item2, valueArray[columnIndex], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? OvertimeCutMode.NoCut;
                        break;
                    case UserProfileColumn.OvertimeStartsAt:
                        double overtimeStartsAt;
                        if (double.TryParse(valueArray[columnIndex], out overtimeStartsAt))
                        {
                            userProfileData.Details.OvertimeStartsAt = overtimeStartsAt;
                        }
                        break;
                    case UserProfileColumn.MaximumOvertime:
                        double maximumOvertime;
                        // MaximumOvertime has no starting value in the initializer, so unreadable
                        // text leaves whatever the DTO itself starts with.
                        if (double.TryParse(valueArray[columnIndex], out maximumOvertime))
                        {
                            userProfileData.Details.MaximumOvertime = maximumOvertime;
                        }
                        break;
                    case UserProfileColumn.IsOvertimeAboveLimitPaid:
                        // Only text found in TrueStrings gives true; any other non-empty text,
                        // including a misspelt yes, gives false.
                        userProfileData.Details.IsOvertimeAboveLimitPaid = TrueStrings.Contains(valueArray[columnIndex].ToUpperInvariant());
                        break;
                    case UserProfileColumn.LeaveCarryForward:
                        userProfileData.Details.LeaveCarryForward = leaveCarryForwardList.FirstOrDefault(ur => string.Equals(ur.Item2, valueArray[columnIndex], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? LeaveCarryForward.January;
                        break;
                    case UserProfileColumn.LeaveExpiration:
                        userProfileData.Details.LeaveExpiration = leaveExpirationList.FirstOrDefault(ur => string.Equals(ur.Item2, valueArray[columnIndex], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? LeaveExpiration.Never;
                        break;
                    case UserProfileColumn.AnnualLeaveAsDays:
                        double annualLeaveAsDays;
                        // When the header also has PreviousLeaveAsDays, that case parses this same
                        // cell again, so both paths store the same value.
                        if (double.TryParse(valueArray[columnIndex], out annualLeaveAsDays))
                        {
                            userProfileData.Details.AnnualLeaveAsDays = annualLeaveAsDays;
                        }
                        break;
                    case UserProfileColumn.PreviousOvertime:
                        double previousOvertime;
                        if (double.TryParse(valueArray[columnIndex], out previousOvertime))
                        {
                            userProfileData.Defaults.PreviousOvertime = previousOvertime;
                        }
                        break;
                    case UserProfileColumn.PreviousSickDays:
                        double previousSickdays;
                        if (double.TryParse(valueArray[columnIndex], out previousSickdays))
                        {
                            userProfileData.Defaults.PreviousSickdays = previousSickdays;
                        }
                        break;
                    // The split uses the row's own AnnualLeaveAsDays wherever that column stands
                    // in the header order, and the default of 30 where the row has none.
                    case UserProfileColumn.PreviousLeaveAsDays:
                        double previousLeaveAsDays;
                        // IndexOf returns the first AnnualLeaveAsDays header or -1; the check
                        // against headerAndValueLength keeps the value index inside both arrays.
                        var annualLeaveIndex = Array.IndexOf(headerColumnArray, UserProfileColumn.AnnualLeaveAsDays);
                        double rowAnnualLeaveAsDays;
                        // When the annual leave cell is empty or unreadable, TryParse fails and
                        // AnnualLeaveAsDays keeps its current value.
                        if (annualLeaveIndex >= 0 && annualLeaveIndex < headerAndValueLength && double.TryParse(valueArray[annualLeaveIndex], out rowAnnualLeaveAsDays))
                        {
                            userProfileData.Details.AnnualLeaveAsDays = rowAnnualLeaveAsDays;
                        }
                        if (double.TryParse(valueArray[columnIndex], out previousLeaveAsDays))
                        {
                            // With annual leave 30, a previous value of 35 becomes
                            // SpecifyAdditionalLeave with 5 additional and 0 remaining, the
                            // reverse of export's 30 + 5; a previous value of 20 becomes
                            // SpecifyRemainingLeave with 20 remaining. When annual leave is 0 or
                            // less, every value goes to remaining leave.
                            if (userProfileData.Details.AnnualLeaveAsDays > 0 && previousLeaveAsDays >= userProfileData.Details.AnnualLeaveAsDays)
                            {
                                userProfileData.Defaults.LeaveSettting = LeaveSettting.SpecifyAdditionalLeave;
                                userProfileData.Defaults.AdditionalLeaveAsDays = previousLeaveAsDays - userProfileData.Details.AnnualLeaveAsDays;
                                userProfileData.Defaults.RemainingLeaveAsDays = 0;
                            }
                            else
                            {
                                userProfileData.Defaults.LeaveSettting = LeaveSettting.SpecifyRemainingLeave;
                                userProfileData.Defaults.AdditionalLeaveAsDays = 0;
                                userProfileData.Defaults.RemainingLeaveAsDays = previousLeaveAsDays;
                            }
                        }
                        break;
                    default:
                        // A header column with no case throws and aborts the whole row, even if
                        // every other cell was readable.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return userProfileData;
        }


        #endregion

        #region GetHeaderValue

        /// <summary>
        /// Gives the localized title for each column. ImportFromLine receives its headers as
        /// UserProfileColumn values and never reads these texts, so turning header text back into
        /// columns happens outside this method.
        /// </summary>
        protected override string GetHeaderValue(UserProfileColumn columnEnum)
        {
            switch (columnEnum)
            {
                case UserProfileColumn.LogonName:
                    return UserResource.LogonName;
                case UserProfileColumn.Md5PassHash:
                    return UserResource.Md5PassHash;
                case UserProfileColumn.UserName:
                    return UserResource.UserName;
                case UserProfileColumn.Email:
                    return UserResource.Email;
                case UserProfileColumn.Rights:
                    return UserResource.Rights;
                case UserProfileColumn.PersonnelNumber:
                    return UserResource.PersonnelNumber;
                case UserProfileColumn.UserCode:
                    return UserResource.UserCode;
                case UserProfileColumn.ChargingJourneyTime:
                    return UserResource.ChargingJourneyTime;
                case UserProfileColumn.Country:
                    return UserResource.Country;
                case UserProfileColumn.Region:
                    return UserResource.Region;
                case UserProfileColumn.WorkContract:
                    return UserResource.WorkContract;
                case UserProfileColumn.OvertimeCutMode:
                    return UserResource.OvertimeCutMode;
                case UserProfileColumn.OvertimeStartsAt:
                    return UserResource.OvertimeStartsAt;
                case UserProfileColumn.MaximumOvertime:
                    return UserResource.MaximumOvertime;
                case UserProfileColumn.IsOvertimeAboveLimitPaid:
                    return UserResource.IsOvertimeAboveLimitPaid;
                case UserProfileColumn.LeaveCarryForward:
                    return UserResource.LeaveCarryForward;
                case UserProfileColumn.LeaveExpiration:
                    return UserResource.LeaveExpiration;
                case UserProfileColumn.AnnualLeaveAsDays:
                    return UserResource.AnnualLeaveAsDays;
                case UserProfileColumn.PreviousOvertime:
                    return UserResource.PreviousOvertime;
                case UserProfileColumn.PreviousSickDays:
                    return UserResource.PreviousSickDays;
                case UserProfileColumn.PreviousLeaveAsDays:
                    return UserResource.PreviousLeaveAsDays;
                default:
                    // The exception carries the parameter name and the offending value, which
                    // helps to identify an undefined enum value cast into UserProfileColumn.
                    throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
            }
        }

        #endregion
    }
}
