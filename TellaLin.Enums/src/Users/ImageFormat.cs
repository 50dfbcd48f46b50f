/*
 * Image size variants 0 to 12: Original is 0, the thumbnail sizes are 1 to 7, and the portrait
 * sizes are 8 to 12.
 */
namespace TellaLin.Enums.Users
{
    public enum ImageFormat
    {
        Original,
        Thumbnail16,
        Thumbnail24,
        Thumbnail32,
        Thumbnail64,
        Thumbnail128,
        Thumbnail256,
        Thumbnail512,
        Portrait300X400,
        Portrait512X682,
        Portrait600X800,
        Portrait768X1024,
        Portrait900X1200,
    }
}
