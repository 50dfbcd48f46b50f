/*
 * Entity contract assigning an application license, by AppKey and ApplicationLicenseId, to a user.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Licensing
{
    public interface IUserLicense : IEntity
    {
        Guid UserId { get; set; }
        string AppKey { get; set; }
        Guid ApplicationLicenseId { get; set; }

    }
}
