/*
 * Treats the process as a server unless its entry assembly has one of five listed names.
 */
using System.Reflection;

namespace TellaLin.Enums
{
    public static class TpEnvironment
    {
        public static bool IsServerEnvironmet
        {
            get
            {
                // With no entry assembly, info is null, so the switch takes the default branch and
                // the result is true.
                var info = Assembly.GetEntryAssembly()?.GetName();

                switch (info?.Name)
                {
                    // Exact, case-sensitive name matches; each of these returns false.
                    case "GalreTroGui":
                    case "TpWatcher":
                    case "TpCommand":
                    case "TpSynchronize":
                    case "TpStudio":
                        {
                            return false;
                        }
                    default:
                        {
                            return true;
                        }
                }
            }
        }
    }
}
