/*
 * Entity stub storing one custom field value as TechnicalValue text, tied to a CustomFieldId and a
 * ParentId.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.CustomFields
{
    public class CustomFieldContentStub : EntityStub, ICustomFieldContent
    {
        public Guid ParentId { get; set; }
        public Guid CustomFieldId { get; set; }
        public string TechnicalValue { get; set; }
    }
}
