/*
 * Source of all mandant configurations; MandantenConfigHandler reads them from an ini file.
 */
using System.Collections.Generic;

namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface IMandantenConfigHandler
    {
        IEnumerable<IMandantenConfiguration> GetAllMandantenConfigs();
    }
}
