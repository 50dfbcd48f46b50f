/*
 * Load and save both walk the properties of IRegGalreTroSettings by reflection. They go through
 * the one section object created with the provider, so an interface property whose type is an enum
 * or convertible from a string is stored with no change here.
 */
using System;
using System.Linq;
using PrilaVia.Utils.Registry;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.Dao;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client
{
    /// <summary>
    /// The client's settings in section [GalreTro] of TellaLin\TellaLin.ini below the user's application data:
    /// ConnectionString names the database, the other keys are the settings' member names.
    /// </summary>
    public class GalreTroGuiProvider : IGalreTroGuiProvider
    {
        private readonly IRegistry registry = new GalreTroSection();

        /// <summary>
        /// A missing ConnectionString key yields an empty string, which goes to TellaLinConnection
        /// as it is.
        /// </summary>
        public ITellaLinConnection GetDefaultConnection() => new TellaLinConnection(registry.GetValue("ConnectionString", string.Empty));

        public string GetLogonName() => Environment.UserName;

        public IRegGalreTroSettings LoadRegGalreTroSettings()
        {
            var settings = new RegGalreTroSettings();
            foreach (var property in typeof(IRegGalreTroSettings).GetProperties())
            {
                // A missing key and an empty value both leave the property at its
                // RegGalreTroSettings default, such as ProductLine.TellaLinPro.
                var value = registry.GetValue<string>(property.Name, null);
                // bool? is unwrapped to bool, so the text true sets IsTouchSelectionEnabled.
                // Enum.Parse throws on a name the enum lacks, and other types convert with the
                // invariant culture.
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (!string.IsNullOrEmpty(value))
                    property.SetValue(settings, type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
            }
            return settings;
        }

        public void SaveRegGalreTroSettings(IRegGalreTroSettings settings)
        {
            // Null values, such as an unset string or IsTouchSelectionEnabled, are skipped and
            // leave the stored key unchanged. Value-type properties are always written.
            foreach (var property in typeof(IRegGalreTroSettings).GetProperties().Where(p => p.GetValue(settings) != null))
                registry.SetValue(property.Name, property.GetValue(settings));
        }

        public class GalreTroSection : RegistryBase
        {
            public GalreTroSection()
                : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "GalreTro", false)
            {
            }
        }
    }
}
