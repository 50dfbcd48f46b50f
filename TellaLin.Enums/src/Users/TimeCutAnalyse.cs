/*
 * Cut analysis results NoCut, Foreseeable and Cutted, numbered 0 to 2.
 */
namespace TellaLin.Enums.Users
{
    public enum TimeCutAnalyse
    {
        NoCut,
        Foreseeable,
        Cutted
    }
}
