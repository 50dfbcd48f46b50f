using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.UIDataModel.Reports;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Utils;

namespace TellaLin.Reports {
    public class ReportsFactory {
        private static string StartUpPath
        {
            get
            {
                var uri = new System.Uri(Path.GetDirectoryName(typeof(ReportsFactory).Assembly.CodeBase.Replace("file:///", "").Replace("/", "\\")));
                return uri.LocalPath;
            }
        }
        private static XmlDocument LoadRawReport(string fileName) {
            if (fileName.StartsWith("pack://")) {
                using var sr = new StreamReader(Application.GetResourceStream(new Uri(fileName)).Stream);
                var x = new XmlDocument();
                var rdlDef = sr.ReadToEnd();
                rdlDef = rdlDef.Translate();
                x.LoadXml(rdlDef);
                return x;
            }
            else {
                var clientReg = IoC.Kernel.Get<IClientRegistry>();
                var appPath = Path.Combine(StartUpPath, fileName);
                var usrPath = Path.Combine(clientReg.ReportsFolder, fileName);
                // The application folder wins over the client reports folder. If neither file
                // exists, fileName stays as given, so a relative name resolves against the current
                // directory and ReadAllText throws if it is missing there.
                if (File.Exists(appPath)) {
                    fileName = appPath;
                }
                else if (File.Exists(usrPath)) {
                    fileName = usrPath;
                }

                var x = new XmlDocument();
                string rdlDef = File.ReadAllText(fileName);
                rdlDef = rdlDef.Translate();
                x.LoadXml(rdlDef);
                return x;
            }
        }
        public static TextReader GetReport(ReportElement report) {
            var x = LoadRawReport(report.File);
            return AmendReportDefinition(x);

        }

        public static Dictionary<string, TextReader> GetSubReports(ReportElement report) {
            // With no sub-reports, a new empty dictionary is returned rather than null.
            if (report.SubReports.Count == 0) return new Dictionary<string, TextReader>();
            var subReports = new Dictionary<string, TextReader>();
            foreach (SubReportElement sr in report.SubReports) {
                var x = LoadRawReport(sr.File);
                // Dictionary.Add throws if two sub-reports share the same Key.
                subReports.Add(sr.Key, AmendReportDefinition(x));

            }
            return subReports;
        }

        private static TextReader AmendReportDefinition(XmlDocument document) {
            var sect = ConfigurationManager.GetSection("uipReports") as ReportsSection;
            // Language amendment happens only when the uipReports section exists and names a
            // report definition namespace; otherwise only the version token is replaced.
            if (sect != null && !string.IsNullOrEmpty(sect.ReportDefinition)) {
                var nav = document.CreateNavigator();
                var nsm = new XmlNamespaceManager(nav.NameTable);

                nsm.AddNamespace("r", sect.ReportDefinition);
                // The "r" prefix binds to the configured namespace, so elements in any other
                // namespace never match. Only the first match is updated, for example set to
                // "de-DE".
                var iterator = nav.Select("//r:Report/r:Language", nsm);

                if (iterator.MoveNext()) {
                    iterator.Current.SetValue(Thread.CurrentThread.CurrentUICulture.Name);
                }
                else {
                    // No Language element was found under a Report, so a Language element in the
                    // report definition namespace is appended to the first Report instead.
                    iterator = nav.Select("//r:Report", nsm);
                    if (iterator.MoveNext()) {
                        iterator.Current.AppendChildElement(null, "Language",
                            sect.ReportDefinition,
                            Thread.CurrentThread.CurrentUICulture.Name);
                    }
                }
            }
            var tpVersion = typeof(AppSettings).Assembly.GetName().Version.ToString();
            // The placeholder is replaced in the serialized XML, so it is replaced anywhere it
            // occurs, in attributes or in text.
            return new StringReader(document.InnerXml.Replace("@TPVERSION@", tpVersion));
        }
    }
}
