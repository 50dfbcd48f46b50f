using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.Enums;
using Infotext = TellaLin.Ralnevo.DataAccessLayer.Device.Infotext;

namespace TellaLin.Ralnevo.DataAccessLayer
{
    /// <summary>
    /// Infotext extension methods
    /// </summary>
    public static class InfoTextTransformExtensionMethod
    {
        /// <summary>
        /// Text is wrapped at this width, so every device line is at most 34 characters as long as
        /// WordWrap keeps to it.
        /// </summary>
        public const int COLUMNWIDTH = 34; // Maximum Length of each line.

		/// <summary>
		/// Produces one device line per wrapped text line per matching badge, so two lines for
		/// three badges give six entries.
		/// </summary>
		public static List<Infotext> ToDeviceInfoText(this List<IInfotext> infotext, List<ITransponder> transponders)
        {
            if(transponders == null) throw new ArgumentNullException("transponders", "Transponders should not be null");
			List<Infotext> deviceInfotext = new List<Infotext>();
			foreach (IInfotext info in infotext)
			{
                // if infotext is valid for "all users", then use all transponders
			    IEnumerable<ITransponder> transpondersByThisInfotext =
			        info.UserContext == ValidFor.ValidForAll ? transponders : (from tr in transponders
			            join u in info.Users on tr.UserId equals u.UserId
			            select tr).OrderBy(t => t.TransponderId).ToList();

				foreach (ITransponder transponder in transpondersByThisInfotext)
				{
					string[] textlines = info.Text
						.WordWrap(COLUMNWIDTH) // Wrap the text at the column width
						.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None); // And split it into lines

					deviceInfotext.AddRange(textlines
						.Select(textline => MapToDeviceInfoText(transponder.TransponderId, textline, info.InfoType))); // Return all Infotextlines for this single transponder/user
				}
			}
			return deviceInfotext;
		}

		private static Infotext MapToDeviceInfoText(string transponderId, string infotext, InfoType infoType)
		{
			switch (infoType)
			{
				case InfoType.Common:
					return new Infotext('C', transponderId, infotext);
				case InfoType.Important:
					return new Infotext('I', transponderId, infotext);
				// Any other info type is sent as a common ('C') line.
				default:
					return new Infotext('C', transponderId, infotext);
			}
		}
    }
}
