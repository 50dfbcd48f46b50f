namespace TellaLin.Module.Infrastructure.Configuration
{
    /// <summary>The keys from which the modules' technical accounts build their passwords.</summary>
    public interface ITechnicalAccounts
    {
        string GetModulePasswordKey(string moduleKey);
    }
}
