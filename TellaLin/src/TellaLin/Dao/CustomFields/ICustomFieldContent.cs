/*
 * Custom field value held as text, tied to its definition through CustomFieldId and to a ParentId.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.CustomFields
{
    public interface ICustomFieldContent : IEntity
    {
        Guid ParentId { get; set; }
        Guid CustomFieldId { get; set; }
        string TechnicalValue { get; set; }

    }
}
