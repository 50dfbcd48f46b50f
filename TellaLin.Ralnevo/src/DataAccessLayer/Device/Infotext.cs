using TellaLin.Ralnevo.DataAccessLayer.Ralnevo;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Stores Infotext
    /// </summary>
    public class Infotext
    {
        /// <summary>
        /// Info text type
        /// </summary>
        public char InfoTextType { get; private set; }

        /// <summary>
        /// Transponder Id
        /// </summary>
        public string TransponderId { get; private set; }

        /// <summary>
        /// Text
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="infoTextType">type</param>
        /// <param name="transponderId">transponder id</param>
        /// <param name="text">text</param>
        public Infotext(char infoTextType, string transponderId, string text)
        {
            // The transponder id and the type are stored as given; only the text is capped.
            this.InfoTextType = infoTextType;
            this.TransponderId = transponderId;
            // Text over 40 characters is cut to 36 plus " ...", so it is never longer than 40. A
            // null text stays null.
            this.Text = text.Limit(40);
        }
    }
}
