/*
 * Exception whose message is the localized LoggingText.NoDeviceFoundException text, resolved at
 * construction.
 */
using System;

using TellaLin.Ralnevo.BusinessLayer.Resources;

namespace TellaLin.Ralnevo.BusinessLayer.Exceptions
{
    public class NoDeviceFoundException : System.Exception
    {
        public NoDeviceFoundException() : base(LoggingText.NoDeviceFoundException)
        { }
    }
}
