/*
 * Supplies the marker type the C# compiler requires for init-only setters.
 */
namespace System.Runtime.CompilerServices
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public record IsExternalInit
	{
	}
}
