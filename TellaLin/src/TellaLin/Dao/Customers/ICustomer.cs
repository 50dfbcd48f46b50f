/*
 * Contract for a customer entity: name, reference number and code, contact and address details,
 * VAT registration number and a deletion flag. CustomerId is declared beside IEntity's Id, and
 * CustomerStub makes them the same value.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Customers
{
    public interface ICustomer : IEntity
    {
        Guid CustomerId { get; set; }
        string CustomerName { get; set; }
        string CustomerRefNr { get; set; }
        string Website { get; set; }
        string ContactPerson { get; set; }
        string ContactPersonJobPosition { get; set; }
        string EMailAddress { get; set; }
        string PostalAddress { get; set; }
        string PhoneNumber { get; set; }
        string FaxNumber { get; set; }
        string MobileNumber { get; set; }
        string Notes { get; set; }
        string VatRegNo { get; set; }
        bool IsCustomerDeleted { get; set; }
        string CustomerCode { get; set; }
    }
}
