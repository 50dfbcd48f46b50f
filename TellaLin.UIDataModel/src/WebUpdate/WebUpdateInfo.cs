/*
 * Holds an update's application name, version string, download URL and info URL, and splits the
 * version into numeric parts once, at construction. CompareTo orders those parts against a
 * System.Version, so a caller can tell whether this update is newer. No field changes after
 * construction.
 */
using System;
using System.Resources;
using System.Windows.Forms;

using Microsoft.Win32;

namespace TellaLin.UIDataModel.WebUpdate {
	/// <summary>Describes an available update: application, version, download and info locations.</summary>
	[Serializable]
	public
	class WebUpdateInfo {
		private readonly String		application;
		private readonly String		version;
		private readonly String		downloadUrl;
		private readonly String		infoUrl;

		private readonly Int32		build;
		private readonly Int32		major;
		private readonly Int32		minor;
		private readonly Int32		revision;

		/* CONSTRUCTOR
		 */
		public
		WebUpdateInfo(String applicationParam, String versionParam, String downloadUrlParam, String infoUrlParam) {
			application		= applicationParam;
			version			= versionParam;
			downloadUrl		= downloadUrlParam;
			infoUrl			= infoUrlParam;

			// Parts fill major, minor, build and revision in that order; missing parts stay 0 and
			// any part past the fourth is ignored, so "2.5" gives 2, 5, 0, 0. A non-numeric part
			// makes Int32.Parse throw.
			String[]	sa	= version.Split('.');

			if (sa.Length >= 1) major		= Int32.Parse(sa[0]);
			if (sa.Length >= 2) minor		= Int32.Parse(sa[1]);
			if (sa.Length >= 3) build		= Int32.Parse(sa[2]);
			if (sa.Length >= 4) revision	= Int32.Parse(sa[3]);
		}

		/* PROPERTY Application
		 */
        public String       Application {
			get { return application; }
		}

		/* PROPERTY Version
		 */
        public String       Version {
			get { return version; }
		}
	
		/* PROPERTY DownloadUrl
		 */
        public String       DownloadUrl {
			get { return downloadUrl; }
		}

		/* PROPERTY InfoUrl
		 */
        public String       InfoUrl {
			get { return infoUrl; }
		}

		/* PROPERTY Build
		 */
		public Int32		Build {
			get { return build; }
		}

		/* PROPERTY Major
		 */
		public Int32		Major {
			get { return major; }
		}

		/* PROPERTY Minor
		 */
		public Int32		Minor {
			get { return minor; }
		}

		/* PROPERTY Revision
		 */
		public Int32		Revision {
			get { return revision; }
		}

		/* METHOD CompareTo(System.Version)
		 */
		public Int32
		CompareTo(System.Version versionToCompare) {
			// Compares one part at a time and returns at the first difference; a positive result
			// means this update is newer. System.Version reports an unset Build or Revision as -1,
			// so "1.2" here compares greater than new Version(1, 2).
			Int32			cmp	= major.CompareTo(versionToCompare.Major);
			if (cmp != 0) return cmp;

			cmp	= minor.CompareTo(versionToCompare.Minor);
			if (cmp != 0) return cmp;

			cmp	= build.CompareTo(versionToCompare.Build);
			if (cmp != 0) return cmp;

			cmp	= revision.CompareTo(versionToCompare.Revision);
			return cmp;
		}
	}
}
