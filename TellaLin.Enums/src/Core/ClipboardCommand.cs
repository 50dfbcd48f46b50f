/*
 * Clipboard action to apply: None by default, Move or Copy.
 */
namespace TellaLin.Enums.Core
{
    public enum ClipboardCommand
    {
        None = 0,
        Move = 1,
        Copy = 2
    }
}
