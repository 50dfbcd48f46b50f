/*
 * Names the customer grid columns. Values are implicit in declaration order, so inserting a member
 * renumbers all later ones.
 */
namespace TellaLin.UIDataModel.Grids
{
   public enum CustomerColumn
   {
      CustomerRefNr,
      CustomerName,
      Website,
      ContactPerson,
      ContactPersonJobPosition,
      EMailAddress,
      PostalAddress,
      PhoneNumber,
      MobileNumber,
      FaxNumber,
      Notes,
      CustomerCode,
      IsCustomerDeleted
   }
}
