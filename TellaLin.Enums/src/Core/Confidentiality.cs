/*
 * Visibility marker, Private or Public, with Undefined as the zero default.
 */
namespace TellaLin.Enums.Core
{
    public enum Confidentiality
    {
        Undefined = 0,
        Private = 1,
        Public = 2
    }
}
