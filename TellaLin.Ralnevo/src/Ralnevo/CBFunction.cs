/*
 * Declares a callback type that takes no arguments and returns an int.
 */
namespace Ralnevo
{
    public delegate int CBFunction();
}
