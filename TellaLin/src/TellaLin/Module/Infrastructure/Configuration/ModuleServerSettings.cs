using System.Globalization;

namespace TellaLin.Module.Infrastructure.Configuration
{
    /// <summary>The settings that the application server gives its modules.</summary>
    public class ModuleServerSettings
    {
        public CultureInfo CultureInfo { get; set; } = CultureInfo.InvariantCulture;
    }
}
