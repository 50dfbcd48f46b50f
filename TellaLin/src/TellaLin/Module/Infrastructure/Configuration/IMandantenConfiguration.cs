namespace TellaLin.Module.Infrastructure.Configuration
{
    /// <summary>A mandant of the application server: its token and its database.</summary>
    public interface IMandantenConfiguration
    {
        string CustomerToken { get; }
        string ConnectionString { get; }
    }
}
