/*
 * A customer row: a required, unique name plus an optional code and reference number.
 */
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    [Table("TP_CUSTOMERS")]
    public class Customer : Entity
    {
        /// <summary>
        /// Unique stops two customers from sharing a name.
        /// </summary>
        [PropertyName("CUSTOMERNAME"), PropertyLength(255), Required, Unique]
        public string CustomerName { get; set; }

        [PropertyName("CUSTOMERCODE"), PropertyLength(32)]
        public string CustomerCode { get; set; }

        [PropertyName("CUSTOMERREFNR"), PropertyLength(32)]
        public string CustomerRefNr { get; set; }

        public override IValueObject CreateNewObject() => new Customer();
    }
}
