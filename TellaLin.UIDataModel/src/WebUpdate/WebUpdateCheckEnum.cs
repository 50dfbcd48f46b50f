/*
 * Build kinds an update check can target. None is zero, the default.
 */
namespace TellaLin.UIDataModel.WebUpdate
{
   public enum WebUpdateCheckEnum
   {
      None,
      Release,
      Beta,
      NightlyBuild,
   }
}
