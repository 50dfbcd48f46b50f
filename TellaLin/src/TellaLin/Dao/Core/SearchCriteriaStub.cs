/*
 * Serializable audit-entity base for search criteria that need no paging.
 */
using System;

namespace TellaLin.Dao.Core
{
    [Serializable]
    public class SearchCriteriaStub : AuditEntityStub, ISearchCriteria
    {
    }
}
