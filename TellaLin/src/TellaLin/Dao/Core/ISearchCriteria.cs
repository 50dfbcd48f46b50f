/*
 * An empty marker interface for search criteria types, declaring no members.
 */
namespace TellaLin.Dao.Core
{
    public interface ISearchCriteria
    {
    }
}
