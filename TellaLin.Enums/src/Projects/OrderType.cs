/*
 * Contract categories for an order, numbered one to five, with Undefined as zero.
 */
namespace TellaLin.Enums.Projects
{
    public enum OrderType
    {
        Undefined = 0,

        PrivateSector = 1,

        PublicService = 2,

        SupplyOfTemporaryWorkers = 3,

        ServiceContract = 4,

        ContractToProduceAWork = 5
    }
}
