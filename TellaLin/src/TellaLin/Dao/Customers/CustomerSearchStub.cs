/*
 * Paged customer search criteria that also satisfy ICustomer, so they carry every customer
 * property alongside GenericSearch and CustomerIds. Unlike in CustomerStub, CustomerId here is its
 * own auto-property, independent of Id.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Enums.Customers;

namespace TellaLin.Dao.Customers
{
    public class CustomerSearchStub : PagingContextStub, ICustomerSearch
    {
        public Guid CustomerId { get; set; }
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
        public ColumnFlagsForTimeSheetExport ColumnFlags { get; set; }
        public string ExportTimeSheetMailTemplate { get; set; }
        public SyncTimeSheetFlags SyncSheetFlags { get; set; }

        /// <summary>
        /// ICustomer needs a plain bool, while the search keeps a nullable one. Read through
        /// ICustomer, null shows as false, and a write through ICustomer always stores a concrete
        /// true or false.
        /// </summary>
        bool ICustomer.IsCustomerDeleted
        {
            get
            {
                if (IsCustomerDeleted.HasValue)
                {
                    return IsCustomerDeleted.Value;
                }
                return false;
            }
            set
            {
                IsCustomerDeleted = value;
            }
        }

        public string CustomerCode { get; set; }

        public bool? IsCustomerDeleted { get; set; }

        public string GenericSearch { get; set; }

        public List<Guid> CustomerIds { get; set; }
    }
}
