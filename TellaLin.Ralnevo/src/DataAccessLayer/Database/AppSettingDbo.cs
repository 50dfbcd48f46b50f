/*
 * Stores one application setting as a key/value row of DF_SETTINGS, where both columns are
 * required and capped at 255 characters.
 */
using PrilaVia.Data;
using System.Diagnostics.CodeAnalysis;
using TellaLin.Common.DataAccess;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    [Table("DF_SETTINGS")]
    [ExcludeFromCodeCoverage]
    public class AppSettingDbo : Entity, IAppSetting
    {
        [PropertyName("KEY")] [PropertyLength(255)] [Required] public string Key { get; set; }

        [PropertyName("VALUE")] [PropertyLength(255)] [Required] public string Value { get; set; }

        /// <summary>
        /// Returns a new, empty AppSettingDbo rather than a copy of this instance.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new AppSettingDbo();
        }
    }
}
