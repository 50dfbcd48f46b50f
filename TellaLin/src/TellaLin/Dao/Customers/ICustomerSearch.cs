/*
 * Paged customer search contract that redeclares IsCustomerDeleted as bool? with new, hiding
 * ICustomer's bool version.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Customers
{
    public interface ICustomerSearch : ICustomer, IPagingContext
    {
        string GenericSearch { get; set; }
        List<Guid> CustomerIds { get; set; }
        new bool? IsCustomerDeleted { get; set; }
    }
}
