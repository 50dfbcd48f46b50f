using System;
using System.Configuration;

using Microsoft.Win32;

namespace TellaLin.UIDataModel.WebUpdate {
	/// <summary>Configuration section holding the Release, Beta and Nightly update settings</summary>
	public
	class WebUpdateSection : ConfigurationSection {
		/// <summary>
		/// This is the section name used to read this section from the configuration file.
		/// </summary>
		public const String Section         = "uipWebUpdate";

	///// SIMPLE PROPERTIES /////

		/* PROPERTY Release
		 * PROPERTY Beta	
		 * PROPERTY Nightly	
		 */
		[ConfigurationProperty("Release")]
			public String					Release				{ get { return (String) (base["Release"]); } set { base["Release"] = value; } }
		/// <summary>
		/// Each property can be missing from the file. Unset properties return their configured
		/// default, which is null unless a default is declared.
		/// </summary>
		[ConfigurationProperty("Beta")]
			public String					Beta				{ get { return (String) (base["Beta"]); } set { base["Beta"] = value; } }
		[ConfigurationProperty("Nightly")]
			public String					Nightly				{ get { return (String) (base["Nightly"]); } set { base["Nightly"] = value; } }
	}
}
