/*
 * Serializable customer entity that implements ICustomer with auto-properties.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Customers
{
    [Serializable]
    public class CustomerStub : EntityStub, ICustomer
    {
        /// <summary>
        /// Alias for the inherited Id: reading or writing CustomerId reads or writes Id, so the two
        /// values never differ.
        /// </summary>
        public Guid CustomerId
        {
            get => Id;
            set => Id = value;
        }

        public string CustomerName { get; set; }
        public string CustomerRefNr { get; set; }
        public string Website { get; set; }
        public string ContactPerson { get; set; }
        public string ContactPersonJobPosition { get; set; }
        public string EMailAddress { get; set; }
        public string PostalAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        public string MobileNumber { get; set; }
        public string Notes { get; set; }
        public string VatRegNo { get; set; }
        public bool IsCustomerDeleted { get; set; }
        public string CustomerCode { get; set; }
    }
}
