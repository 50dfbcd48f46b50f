/*
 * Exception that carries a device serial number; no message is passed to the base class.
 */
using System;

namespace TellaLin.Ralnevo.BusinessLayer.Exceptions
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException(string serialNr)
        {
            this.SerialNr = serialNr;
        }

        public string SerialNr { get; private set; }
    }
}
