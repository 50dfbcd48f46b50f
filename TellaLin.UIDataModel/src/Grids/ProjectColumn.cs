/*
 * Names the project grid columns, from hierarchy and colors through dates, customer and state to
 * billing fields such as price per hour, VAT, currency and rounding. Values are implicit, numbered
 * by declaration order from zero.
 */
namespace TellaLin.UIDataModel.Grids
{
   public enum ProjectColumn
   {
      ParentProjectId,
      ProjectId,
      ProjectDescription,
      ProjectOwner,
      ProjectLifeCycle,
      TextColor,
      BackgroundColor,
      StartDate,
      EndDate,
      MaxWorkingTime,
      CustomerRefNr,
      CustomerName,
      ProjectState,
      StateDescription,
      InheritCommonTasks,
      OrderBased,
      CostCenter,
      OrderType,
      ContractId,
      PlaceOfServiceProvision,
      ChargingJourneyTime,
      YellowTrafficLight,
      RedTrafficLight,
      ProjectAvailibility,
      ProjectCode,
      Account,
      PricePerHour,
      Vat,
      Currency,
      RoundPrecisionInMinutes,
      Rounding
   }
}
