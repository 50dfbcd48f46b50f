/*
 * Exposes one constant key string; because it is a const, referencing code embeds its value at
 * compile time.
 */
namespace TellaLin.Dao.Licensing {
    public static class ApplicationKeys {
        public const string TellaLin = "Tp";
    }
}
