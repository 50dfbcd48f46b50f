/*
 * Each read of these properties returns the same fixed English format string; the caller fills the
 * numbered placeholders when it formats the message.
 */
namespace TellaLin.Module.Infrastructure.Core
{
    /// <summary>
    /// The format strings of the core exceptions.
    /// </summary>
    public static class ExceptionResources
    {
        public static string UserNotFoundException => "User '{0}' not found.";
        public static string UserAlreadyExistsException => "A user with the logon name '{0}' already exists.";
        /// <summary>
        /// Takes two arguments, the name and then the type; string.Format with only one throws a
        /// FormatException.
        /// </summary>
        public static string UserGroupAlreadyExistsException => "A user group named '{0}' of type {1} already exists.";
    }
}
