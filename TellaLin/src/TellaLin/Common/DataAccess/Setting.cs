using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    /// <summary>A setting of the database, such as the end of its trial.</summary>
    [Table("TP_SETTINGS")]
    public class Setting : Entity
    {
        public const string TRIAL_END = "TrialEnd";

        [PropertyName("SETTINGKEY"), PropertyLength(64), Required, Unique]
        public string Key { get; set; }

        [PropertyName("SETTINGVALUE"), PropertyLength(255)]
        public string Value { get; set; }

        public override IValueObject CreateNewObject() => new Setting();
    }
}
