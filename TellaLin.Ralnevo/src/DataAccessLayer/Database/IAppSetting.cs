/*
 * A stored application setting: a string key paired with a string value, as written by
 * IAppSettingDao.Save.
 */
#region Using Directives

#endregion

using TellaLin.Dao.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public interface IAppSetting : IEntity
    {
        string Key
        {
            get;
            set;
        }

        string Value
        {
            get;
            set;
        }
    }
}
