/*
 * Entity contract for an application license: app key, licensee, code, key counts, expiry date and
 * version. FreeKeys is read-only through this contract.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Licensing
{
    public interface IApplicationLicense : IEntity
    {
        string AppKey { get; set; }
        string LicensedFor { get; set; }
        string LicenseCode { get; set; }
        int CountKeys { get; set; }
        int UsedKeys { get; set; }
        int FreeKeys { get; }
        DateTime ValidUntil { get; set; }
        string ValidForVersion { get; set; }

    }
}
