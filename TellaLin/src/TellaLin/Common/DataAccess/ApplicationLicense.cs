/*
 * A licence key with its holder as stored, plus figures that only live in memory.
 */
using System;
using PrilaVia.Data;
using TellaLin.Dao.Licensing;

namespace TellaLin.Common.DataAccess
{
    /// <summary>A stored licence key of an application; its figures count only once the key is verified.</summary>
    [Table("TP_APPLICATIONLICENSES")]
    public class ApplicationLicense : Entity, IApplicationLicense
    {
        [PropertyName("APPKEY"), PropertyLength(8), Required]
        public string AppKey { get; set; }

        [PropertyName("LICENSEDFOR"), PropertyLength(255), Required]
        public string LicensedFor { get; set; }

        [PropertyName("LICENSECODE"), PropertyLength(255), Required]
        public string LicenseCode { get; set; }

        /// <summary>
        /// CountKeys, UsedKeys, ValidUntil and ValidForVersion are Ignore, so they have no columns
        /// and stay at their defaults on a loaded row until code fills them.
        /// </summary>
        [Ignore]
        public int CountKeys { get; set; }

        [Ignore]
        public int UsedKeys { get; set; }

        /// <summary>
        /// Worked out on each read, e.g. CountKeys 10 and UsedKeys 3 give 7; it turns negative when
        /// UsedKeys exceeds CountKeys.
        /// </summary>
        [Ignore]
        public int FreeKeys => CountKeys - UsedKeys;

        [Ignore]
        public DateTime ValidUntil { get; set; }

        [Ignore]
        public string ValidForVersion { get; set; }

        public override IValueObject CreateNewObject() => new ApplicationLicense();
    }
}
