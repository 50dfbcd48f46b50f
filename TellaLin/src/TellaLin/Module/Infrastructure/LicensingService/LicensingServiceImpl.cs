/*
 * Reports the licence state and assigns user licences from the ApplicationLicense and UserLicense
 * rows of one database. VerifiedLicenses is the shared base. It keeps only licences whose AppKey
 * is among the configured keys and whose code TpRegister's Registration verifies, fills in each
 * licence's count, expiry and version from that check, and attaches its user licences.
 * CountingLicenses then drops expired licences and serves RegisterUsers and GetLicensedUsers.
 * GetLicensingState looks at all verified licences, so an expired one yields Expired instead of
 * falling back to the trial setting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Interfaces.LicensingService;
using TpRegister;

namespace TellaLin.Module.Infrastructure.LicensingService
{
    /// <summary>
    /// The licences of an application's keys: a stored licence counts once TpRegister verifies its key; a
    /// database without one is in the trial that it recorded when it was set up.
    /// </summary>
    public class LicensingServiceImpl : ServiceBase, ILicensingService
    {
        /// <summary>
        /// Compared with each licence's AppKey, ignoring case.
        /// </summary>
        private readonly string[] applicationKeys;

        /// <summary>
        /// Private; instances come only from the static factory below.
        /// </summary>
        private LicensingServiceImpl(string[] applicationKeys)
        {
            this.applicationKeys = applicationKeys;
        }

        public static ILicensingService GetGalreTroLicensingService(string[] applicationKeys) => new LicensingServiceImpl(applicationKeys);

        public LicensingState GetLicensingState(ITellaLinConnection connection, Guid userId, out int daysLeft, out string newKey)
        {
            // Both outputs are set first, so every return path leaves them defined; newKey stays
            // null on every path here.
            newKey = null;
            daysLeft = 0;
            using (var mapper = CreateMapper(connection))
            {
                var licenses = VerifiedLicenses(mapper);
                if (licenses.Any())
                {
                    // The latest expiry among all verified licences decides the state, even when
                    // others have expired.
                    var validUntil = licenses.Max(l => l.ValidUntil);
                    // A licence valid until DateTime.MaxValue gives int.MaxValue days instead of a
                    // subtraction. E.g. an expiry 10 days ahead gives 10 and Ok, an expiry of
                    // today gives 0 and still Ok, and yesterday gives -1 and Expired.
                    daysLeft = validUntil == DateTime.MaxValue ? int.MaxValue : (validUntil - TimeHelper.Today).Days;
                    return validUntil < TimeHelper.Today ? LicensingState.Expired : LicensingState.Ok;
                }
                // Only reached when no licence is verified; the trial end comes from the stored
                // Setting row.
                var trialEnd = mapper.Query<Setting>().FirstOrDefault(s => s.Key == Setting.TRIAL_END);
                // The value must be yyyy-MM-dd in the invariant culture; a missing row or any
                // other format gives InitError with daysLeft 0.
                if (trialEnd == null || !DateTime.TryParseExact(trialEnd.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var end))
                    return LicensingState.InitError;
                // The last trial day still counts: an end date of today gives 0 and Test, and
                // yesterday gives -1 and TestExpired.
                daysLeft = (end - TimeHelper.Today).Days;
                return daysLeft >= 0 ? LicensingState.Test : LicensingState.TestExpired;
            }
        }

        /// <summary>
        /// Everything runs in one transaction that is committed only after all ids are handled, so
        /// if NoUserLicenseLeftException is thrown part way the commit is never reached.
        /// </summary>
        public void RegisterUsers(ITellaLinConnection connection, List<Guid> userIds)
        {
            using (var transaction = new Transaction(this, connection))
            {
                // Only verified licences that have not expired can take users.
                var licenses = CountingLicenses(transaction.Mapper);
                foreach (var userId in userIds)
                {
                    // A user who already holds a key on any counting licence is skipped, so a
                    // repeated id takes at most one key.
                    if (licenses.Any(l => l.UserLicenses.Any(u => u.UserId == userId)))
                        continue;
                    // The first licence with fewer user licences than its verified count takes the
                    // user, e.g. a count of 5 with 5 user licences is full and the next licence is
                    // tried.
                    var free = licenses.FirstOrDefault(l => l.License.CountKeys > l.UserLicenses.Count) ?? throw new NoUserLicenseLeftException();
                    var userLicense = new UserLicense { UserId = userId, AppKey = free.License.AppKey, ApplicationLicenseId = free.License.Id };
                    // The new row is also added to the in-memory list below, which keeps the
                    // free-key check and the duplicate check current for later ids in the same
                    // call.
                    transaction.Mapper.FlatSave(userLicense);
                    free.UserLicenses.Add(userLicense);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Users of expired or unverified licences are left out; a user with rows on two counting
        /// licences appears twice.
        /// </summary>
        public List<Guid> GetLicensedUsers(ITellaLinConnection connection)
        {
            using (var mapper = CreateMapper(connection))
                return CountingLicenses(mapper).SelectMany(l => l.UserLicenses).Select(u => u.UserId).ToList();
        }

        /// <summary>
        /// Pairs a licence with its user licence rows; ValidUntil reads through to the licence.
        /// </summary>
        private class VerifiedLicense
        {
            public ApplicationLicense License;
            public List<UserLicense> UserLicenses;
            public DateTime ValidUntil => License.ValidUntil;
        }

        /// <summary>
        /// Loads all user licences once and splits them among the licences by ApplicationLicenseId.
        /// </summary>
        private List<VerifiedLicense> VerifiedLicenses(PrilaVia.Data.ObjectMapper mapper)
        {
            var userLicenses = mapper.Query<UserLicense>().ToList();
            var result = new List<VerifiedLicense>();
            foreach (var license in mapper.Query<ApplicationLicense>().Where(l => applicationKeys.Contains(l.AppKey, StringComparer.OrdinalIgnoreCase)))
            {
                // Licences whose code fails verification are skipped entirely. On success the
                // verified count, expiry and version are written onto the loaded licence object.
                if (!Registration.VerifyApplicationLicense(license.LicensedFor, license.LicenseCode, out var count, out var validUntil, out var version))
                    continue;
                license.CountKeys = count;
                license.ValidUntil = validUntil;
                license.ValidForVersion = version;
                // UsedKeys counts every user licence row that points at this licence.
                var used = userLicenses.Where(u => u.ApplicationLicenseId == license.Id).ToList();
                license.UsedKeys = used.Count;
                result.Add(new VerifiedLicense { License = license, UserLicenses = used });
            }
            return result;
        }

        /// <summary>
        /// Keeps the licences whose expiry is today or later.
        /// </summary>
        private List<VerifiedLicense> CountingLicenses(PrilaVia.Data.ObjectMapper mapper) => VerifiedLicenses(mapper).Where(l => l.ValidUntil >= TimeHelper.Today).ToList();
    }
}
