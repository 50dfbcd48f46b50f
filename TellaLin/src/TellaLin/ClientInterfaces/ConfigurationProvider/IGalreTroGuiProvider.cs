using TellaLin.Dao;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.ClientInterfaces.ConfigurationProvider
{
    /// <summary>The client's settings: its database connection, the user and the stored client settings.</summary>
    public interface IGalreTroGuiProvider
    {
        ITellaLinConnection GetDefaultConnection();
        string GetLogonName();
        IRegGalreTroSettings LoadRegGalreTroSettings();
        void SaveRegGalreTroSettings(IRegGalreTroSettings settings);
    }
}
