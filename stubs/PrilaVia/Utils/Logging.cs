// Stands in for the maker's framework PrilaVia.Utils.Logging: a technical log written as plain lines to stderr.
using System;
using System.Linq;

namespace PrilaVia.Utils.Logging
{
    public interface ITechLogService
    {
        void LogMethodInvocation(Type type, string method, params object[] arguments);
        void LogException(Type type, Exception exception);
        void LogError(Type type, params object[] message);
        void LogWarning(Type type, params object[] message);
        void LogInformation(Type type, params object[] message);
        void LogFieldContent(Type type, string field, object content);
        void LogUndefinedState(Type type, string method, object state);
    }

    public class TechLogService : ITechLogService
    {
        /// <summary>Writes MethodInvocation lines too when set.</summary>
        public static bool Verbose { get; set; } = Environment.GetEnvironmentVariable("TELLALIN_LOG") == "verbose";

        private static void Write(string level, Type type, string text)
            => Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {type?.Name}: {text}");

        private static string Join(object[] parts) => string.Join(" ", (parts ?? new object[0]).Select(p => p?.ToString()));

        public void LogMethodInvocation(Type type, string method, params object[] arguments)
        {
            if (Verbose)
                Write("CALL", type, method + "(" + string.Join(", ", (arguments ?? new object[0]).Select(a => a?.ToString())) + ")");
        }

        public void LogException(Type type, Exception exception) => Write("EXCEPTION", type, exception?.ToString());
        public void LogError(Type type, params object[] message) => Write("ERROR", type, Join(message));
        public void LogWarning(Type type, params object[] message) => Write("WARN", type, Join(message));
        public void LogInformation(Type type, params object[] message) => Write("INFO", type, Join(message));
        public void LogFieldContent(Type type, string field, object content)
        {
            if (Verbose)
                Write("FIELD", type, field + " = " + content);
        }
        public void LogUndefinedState(Type type, string method, object state) => Write("UNDEFINED", type, method + ": " + state);
    }
}
