/*
 * Holds an in-memory key/value setting with no table mapping or length limits.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class AppSettingStub : EntityStub, IAppSetting
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
