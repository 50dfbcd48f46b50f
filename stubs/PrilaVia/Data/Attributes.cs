// Stands in for the maker's framework PrilaVia.Data: the attributes that map an entity onto its table.
using System;

namespace PrilaVia.Data
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyNameAttribute : Attribute
    {
        public PropertyNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyLengthAttribute : Attribute
    {
        public PropertyLengthAttribute(int length) { Length = length; }
        public int Length { get; }
    }

    /// <summary>The column is NOT NULL.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueAttribute : Attribute
    {
    }

    /// <summary>The property is not stored.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(string table, string column) { Table = table; Column = column; }
        public ForeignKeyAttribute(Type type, string property) { Type = type; Column = property; }
        public string Table { get; }
        public Type Type { get; }
        public string Column { get; }
    }

    /// <summary>A list property whose items, of this type, are kept in a link table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BindPropertyToAttribute : Attribute
    {
        public BindPropertyToAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }
}
