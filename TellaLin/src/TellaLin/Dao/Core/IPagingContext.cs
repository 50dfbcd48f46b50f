/*
 * Search criteria that add a FirstRow to LastRow window and a RowCount, for paged results.
 */
namespace TellaLin.Dao.Core
{
    public interface IPagingContext : ISearchCriteria
    {
        int FirstRow { get; set; }
        int LastRow { get; set; }
        int RowCount { get; set; }
    }
}
