/*
 * Entity stub implementing ICustomField with auto-properties: a user-defined field attached to a
 * SourceData kind. It carries grouping, sort order, field type, default and list values, a unit, a
 * deletion flag, and separate access and manage permission strings.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Dao.CustomFields
{
    public class CustomFieldStub : EntityStub, ICustomField
    {
        public SourceData RelatedTo { get; set; }
        public string Group { get; set; }
        public string PropertyName { get; set; }
        public string Name { get; set; }
        public CustomFieldType FieldType { get; set; }
        public int Sorting { get; set; }
        public string DefaultValue { get; set; }
        public bool IsDeleted { get; set; }
        public string ListValues { get; set; }
        public string Unit { get; set; }
        public string AccessPermission { get; set; }
        public string ManagePermission { get; set; }

    }
}
