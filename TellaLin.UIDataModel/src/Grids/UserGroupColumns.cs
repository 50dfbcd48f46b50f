/*
 * Names the four columns of the user group grid.
 */
namespace TellaLin.UIDataModel.Grids
{
   public enum UserGroupColumns
   {
      GroupName,
      SaveAsName,
      IsAssistant,
      Email
   }
}
