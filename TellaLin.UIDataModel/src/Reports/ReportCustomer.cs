using System;
using TellaLin.Core.Services.ReportingService.Dto;

namespace TellaLin.UIDataModel.Reports;

/// <summary>
///     Kunde für die Reports
/// </summary>
[Serializable]
public class ReportCustomer : ReportEntity, IReportCustomer
{
    /// <summary>
    ///     Kunde von dem die Daten bezogen werden sollen
    /// </summary>
    private readonly IReportCustomer customer;

    /// <summary>
    ///     Konstruktor der Kunde für die Reports
    /// </summary>
    /// <param name="customer">Kunde von dem die Daten bezogen werden sollen</param>
    public ReportCustomer(IReportCustomer customer) => this.customer = customer;

    /// <summary>
    ///     Id des ReportCustomer
    ///     Wird bei rekursiven Berechnungen verwendet.
    /// </summary>
    public override Guid Id => ((IReportEntity)customer).Id;

    /// <summary>
    ///     Eindeutige ID des Kunden
    /// </summary>
    public Guid CustomerId => customer.CustomerId;

    /// <summary>
    ///     Kundenname (in der Datenbank Applikation «Company»)
    /// </summary>
    public string CustomerName => customer.CustomerName;

    /// <summary>
    ///     Eindeutige Referenznummer zum Kunden
    /// </summary>
    public string CustomerRefNr => customer.CustomerRefNr;

    /// <summary>
    ///     Webseite des Kunden
    /// </summary>
    public string Website => customer.Website;

    /// <summary>
    ///     Name der Kontaktperson
    /// </summary>
    public string ContactPerson => customer.ContactPerson;

    /// <summary>
    ///     Funktionsbezeichnung der Kontaktperson
    /// </summary>
    public string ContactPersonJobPosition => customer.ContactPersonJobPosition;

    /// <summary>
    ///     E-Mail Adresse des Kunden
    /// </summary>
    public string EMailAddress => customer.EMailAddress;

    /// <summary>
    ///     Postadresse des Kunden
    /// </summary>
    public string PostalAddress => customer.PostalAddress;

    /// <summary>
    ///     Telefonnummer des Kunden
    /// </summary>
    public string PhoneNumber => customer.PhoneNumber;

    /// <summary>
    ///     Faxnummer des Kunden
    /// </summary>
    public string FaxNumber => customer.FaxNumber;

    /// <summary>
    ///     Mobile Nummer des Kunden
    /// </summary>
    public string MobileNumber => customer.MobileNumber;

    /// <summary>
    ///     Notizen / Bemerkungen
    /// </summary>
    public string Notes => customer.Notes;

    /// <summary>
    ///     Ust.-ID-Nr.
    /// </summary>
    public string VatRegNo => customer.VatRegNo;

    /// <summary>
    ///     Status: gelöschter Kunde
    /// </summary>
    public bool IsCustomerDeleted => customer.IsCustomerDeleted;

    /// <summary>
    ///     Customer code image file name
    /// </summary>
    public string CustomerCode => customer.CustomerCode;
}
