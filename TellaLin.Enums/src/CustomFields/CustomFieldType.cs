/*
 * Data types a custom field can hold, numbered in steps of five from Text at zero.
 */
namespace TellaLin.Enums.CustomFields
{
    public enum CustomFieldType
    {
        Text = 0,

        Integer = 5,

        Decimal = 10,

        SingleSelection = 15,

        MultiSelection = 20,

        Date = 25,

        Time = 30,

        DateTime = 35,

        TimeSpan = 40,

        Boolean = 45
    }
}
