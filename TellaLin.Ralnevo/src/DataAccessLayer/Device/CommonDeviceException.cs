/*
 * Exception that carries only a plain message, with no extra values.
 */
using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    public class CommonDeviceException : Exception
    {
        public CommonDeviceException( string message ) : base( message )
        {
        }
    }
}
