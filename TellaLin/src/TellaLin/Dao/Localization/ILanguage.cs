/*
 * Entity contract for a language: display name, string identifier and integer code.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Localization
{
    public interface ILanguage : IEntity
    {
        string Name { get; set; }
        string Identifier { get; set; }
        int Code { get; set; }

    }
}
