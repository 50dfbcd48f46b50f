/*
 * Contract for a custom field definition; its values are kept in ICustomFieldContent records,
 * which point back through CustomFieldId. IsDeleted marks deletion as a flag on the record.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Dao.CustomFields
{
    public interface ICustomField : IEntity
    {
        SourceData RelatedTo { get; set; }
        string Group { get; set; }
        string PropertyName { get; set; }
        string Name { get; set; }
        CustomFieldType FieldType { get; set; }
        int Sorting { get; set; }
        string DefaultValue { get; set; }
        bool IsDeleted { get; set; }
        string ListValues { get; set; }
        string Unit { get; set; }

        string AccessPermission { get; set; }
        string ManagePermission { get; set; }

    }
}
