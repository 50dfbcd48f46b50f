using System.Configuration;
using PrilaVia.Utils;
using TellaLin.Enums.Core;
using TellaLin.Enums.Reports;

namespace TellaLin.UIDataModel.Reports {
	/// <summary>
	/// Konfiguration der Berichtsliste
	/// </summary>
	public class ReportsSection : ConfigurationSection {
		public const string Section = "uipReports";

		[ConfigurationProperty("Reports", IsDefaultCollection = true)]
		public ReportCollection Reports {
			// Reports is the default collection, so report elements sit directly inside the
			// section without a wrapping element.
			get { return (ReportCollection)base["Reports"]; }
			set { base["Reports"] = value; }
		}

		[ConfigurationProperty("reportDefinition", DefaultValue = "", IsRequired = true, IsKey = false)]
		public string ReportDefinition {
			get { return (string)this["reportDefinition"]; }
			set { this["reportDefinition"] = value; }
		}
	}

	public class ReportCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() {
			return new ReportElement();
		}

        protected override object GetElementKey(ConfigurationElement element) {
			// Both collections key elements by "key", and duplicate keys in one collection are
			// rejected by the configuration system when loading.
			var s = element as ReportElement;
			if (s != null) {
				return s.Key;
			}
			throw new System.ArgumentException("Unexpected element type.", nameof(element));
		}

        public new ReportElement this[string index] {
			// A missing key returns null rather than throwing.
			get { return BaseGet(index) as ReportElement; }
		}
	}

	public class SubReportCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement() {
			return new SubReportElement();
		}

        protected override object GetElementKey(ConfigurationElement element) {
			var s = element as SubReportElement;
			if (s != null) {
				return s.Key;
			}
			throw new System.ArgumentException("Unexpected element type.", nameof(element));
		}

        public new SubReportElement this[string index] {
			get { return BaseGet(index) as SubReportElement; }
		}
	}

	/// <summary>
	/// SubReport, definiert über die Properties werden die einzelnen Berichte festgelegt
	/// </summary>
	public class SubReportElement : ConfigurationElement {
		[ConfigurationProperty("key", DefaultValue = "", IsRequired = true, IsKey = true)]
		public string Key {
			get { return (string)this["key"]; }
			set { this["key"] = value; }
		}

		[ConfigurationProperty("file", DefaultValue = "", IsRequired = true, IsKey = false)]
		public string File {
			get { return (string)this["file"]; }
			set { this["file"] = value; }
		}
	}

	/// <summary>
	/// Report, definiert über die Properties werden die einzelnen Berichte festgelegt
	/// </summary>
	public class ReportElement : ConfigurationElement {
		[ConfigurationProperty("name", DefaultValue = "", IsRequired = true, IsKey = false)]
		public string Name {
			get {
				// The name and category values are returned translated; the setter stores the raw
				// text, so reading right after a write may give a different string.
				return ((string)this["name"]).Translate();
			}
			set { this["name"] = value; }
		}

		[ConfigurationProperty("category", DefaultValue = "", IsRequired = false, IsKey = false)]
		public string category {
			get {
				return ((string)this["category"]).Translate();
			}
			set { this["category"] = value; }
		}

		[ConfigurationProperty("key", DefaultValue = "", IsRequired = true, IsKey = true)]
		public string Key {
			get { return (string)this["key"]; }
			set { this["key"] = value; }
		}

		/// <summary>
		/// Alle Berichte, die in dieser Anwendung dargestellt werden können.
		/// 
		/// Anleitung: Bei "value=" dürfen nur Werte aus dem Enumerable ReportType übernommen werden.
		/// Ist also bei UIDataModel dieses Enumerable erweitert worden, so steht dies auch hier zur Verfügung.
		/// (Bspw neuer Berichtstyp "Urlaub" dann: type="Leave")
		/// </summary>
		[ConfigurationProperty("type", DefaultValue = "UserBased", IsRequired = true, IsKey = false)]
		public ReportType Type {
			// The attribute must hold a ReportType member name, otherwise configuration loading
			// fails.
			get { return (ReportType)this["type"]; }
			set { this["type"] = value; }
		}

		[ConfigurationProperty("timebase", DefaultValue = "Undefined", IsRequired = false, IsKey = false)]
		public TimeBase TimeBase {
			get { return (TimeBase)this["timebase"]; }
			set { this["timebase"] = value; }
		}

		[ConfigurationProperty("details", DefaultValue = false, IsRequired = false, IsKey = false)]
		public bool Details {
			get { return (bool)this["details"]; }
			set { this["details"] = value; }
		}

		[ConfigurationProperty("file", DefaultValue = "", IsRequired = true, IsKey = false)]
		public string File {
			get { return (string)this["file"]; }
			set { this["file"] = value; }
		}

		[ConfigurationProperty("subReports", IsDefaultCollection = false)]
		public SubReportCollection SubReports {
			get { return (SubReportCollection)base["subReports"]; }
			set { base["subReports"] = value; }
		}

		/// <summary>
		/// Berichte sind ggf mandantenspezifisch
		/// </summary>
		[ConfigurationProperty("roles", DefaultValue = "", IsRequired = false, IsKey = false)]
		public string Roles {
			get { return (string)this["roles"]; }
			set { this["roles"] = value; }
		}

        /// <summary>
		/// Berichte sind ggf produktspezifisch
		/// </summary>
		[ConfigurationProperty("products", DefaultValue = "TellaLinPRO, TellaLinONE, TellaLinTEN", IsRequired = false, IsKey = false)]
        public string Products
        {
            get { return (string)this["products"]; }
            set { this["products"] = value; }
        }

		/// <summary>
		/// Markieren, ob der Bericht in einem eigenen Tab aufgerufen werden soll
		/// </summary>
		[ConfigurationProperty("separate", DefaultValue = false, IsRequired = false, IsKey = false)]
		public bool Separate {
			get { return (bool)this["separate"]; }
			set { this["separate"] = value; }
		}


		public string[] RolesArray {
			get {
				// An empty Roles string yields a one-element array holding "", not an empty array.
				// Entries are trimmed but not deduplicated.
				var tmp = Roles.Split(',');
				var result = new string[tmp.Length];
				for (var i = 0; i < tmp.Length; i++) {
					result[i] = tmp[i].Trim();
				}
				return result;
			}
		}

		public ProductLine[] ProductLines
		{
			get
			{
				// Parsing ignores case, and entries that match no ProductLine are dropped
				// silently. Example: "pro, TellaLinONE" keeps only TellaLinONE when "pro" names
				// no member. An empty value gives an empty array.
				var tmp = Products.Split(',');
				var result = new System.Collections.Generic.List<ProductLine>();
				for (var i = 0; i < tmp.Length; i++) {
					ProductLine p;
					if (System.Enum.TryParse(tmp[i].Trim(), true, out p))
					{
						result.Add(p);
					}
				}
				return result.ToArray();
			}
		}
	}

}
