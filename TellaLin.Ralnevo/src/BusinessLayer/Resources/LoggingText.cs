/*
 * Each member builds a German/English template and passes it to StringHelper.Translate with the
 * culture from ModuleServerSettings. That culture is fetched from the IoC kernel on every access,
 * so nothing is cached and each property read translates afresh. Methods insert their arguments
 * into the template before translating.
 */
using System;

using PrilaVia.Utils;
using PrilaVia.Utils.IoC;

using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Ralnevo.BusinessLayer.Resources
{
    /// <summary>
    /// Class to retrieve localized texts for system log entries.
    /// </summary>
    public sealed class LoggingText
    {
        /// <summary>
        /// In these interpolated strings quadruple braces emit "{{" and double braces emit a single
        /// brace, so the template has the same shape as the plain literals below, with "!! " in
        /// front. Times are formatted by ToShortTimeString, which uses the thread's current culture
        /// rather than the settings culture.
        /// </summary>
        public static string TimeEntryClosedDueToMissingEnd(DateTime from, DateTime to) => StringHelper.Translate($"!! {{{{de:Der Zeiteintrag Start {from.ToShortTimeString()} wurde um {to.ToShortTimeString()} Uhr geschlossen.}}{{en:The time entry start at {from.ToShortTimeString()} has been closed at {to.ToShortTimeString()}.}}}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        /// <summary>
        /// Produces the same text as TimeEntryClosedDueToMissingEnd.
        /// </summary>
        public static string TimeEntryOfPreviousDayClosedDueToMissingEnd(DateTime @from, DateTime @to) => StringHelper.Translate($"!! {{{{de:Der Zeiteintrag Start {from.ToShortTimeString()} wurde um {to.ToShortTimeString()} Uhr geschlossen.}}{{en:The time entry start at {from.ToShortTimeString()} has been closed at {to.ToShortTimeString()}.}}}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        public static string TimeEntrySkipedDueToMissingStart(DateTime time) => StringHelper.Translate($"!! {{{{de:Abmeldung um {time.ToShortTimeString()} Uhr wurde ignoriert, da eine Anmeldung fehlt.}}{{en:Check-out at {time.ToShortTimeString()} ignored, because of missing check-in.}}}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        /// <summary>
        /// The badge serial is inserted verbatim into the template.
        /// </summary>
        public static string TimeEntryUnknownUser(string serial) => StringHelper.Translate($"!! {{{{de:Die Buchung mit der Ausweis-ID {serial} wurde ignoriert, da die Nummer in TellaLin nicht zugeordnet ist.}}{{en:Booking with badge ID {serial} ignored, because the number is not assigned in TellaLin.}}}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        /// <summary>
        /// Evaluated each time a NoDeviceFoundException is constructed, so its language follows the
        /// settings at that moment.
        /// </summary>
        public static string NoDeviceFoundException => StringHelper.Translate("{{de:Es sind keine Terminals hinterlegt. Die Geräte müssen zuerst im Menu Terminals eingetragen werden.}{en:There are no terminals to update. The devices must be entered in Menu terminals first.}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        public static string ProjectNotFound => StringHelper.Translate("{{de:Buchungscode @PROJECT@ nicht gefunden.}{en:Booking code @PROJECT@ not found.}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        public static string StartOfInfoMail => StringHelper.Translate("{{de:Es traten folgende Fehlbuchungen auf.}{en:The following incorrect entries occurred.}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        public static string ProtocolMailSubject => StringHelper.Translate("{{de:Protokollierte Fehlbuchungen}{en:Logged incorrect entries}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        public static string StartOfFeverMail => StringHelper.Translate("{{de:Es sind Fieberfälle vorhanden.}{en:Fever cases occurred.}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        public static string FeverMailSubject => StringHelper.Translate("{{de:Protokollierte Fieberfälle}{en:Logged fever cases}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
        /// <summary>
        /// The temperature arrives already formatted as a string and is inserted as given.
        /// </summary>
        public static string TemperaturException(string temperatur) => StringHelper.Translate($"!! {{{{de:Temperatur {temperatur}. Eine Krankmeldung wurde empfohlen.}}{{en:Temperature {temperatur}. A sick note was recommended.}}}}", IoC.Kernel.Get<ModuleServerSettings>().CultureInfo);
    }
}
