using System;
using System.Collections.Generic;
using TellaLin.Dao;

namespace TellaLin.Interfaces.LicensingService
{
    public interface ILicensingService
    {
        /// <summary>The state of the licences for the user, the days they have left and a changed key, if any.</summary>
        LicensingState GetLicensingState(ITellaLinConnection connection, Guid userId, out int daysLeft, out string newKey);

        /// <summary>Takes a licence for each user that has none; throws NoUserLicenseLeftException when none is free.</summary>
        void RegisterUsers(ITellaLinConnection connection, List<Guid> userIds);

        /// <summary>The users registered under a licence that counts: verified and not expired.</summary>
        List<Guid> GetLicensedUsers(ITellaLinConnection connection);
    }
}
