/*
 * Exception whose message appends the port, timeout, alive ping, connection limit and error id to
 * the given text.
 */
using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    public class ActiveModeException : Exception
    {
        public ActiveModeException( string message, int port, int timeOut, int alivePing, int maxConnections, int errorId ) : base( $"{message}, port={port}, timeout={timeOut}, alivePing={alivePing}, maxConnections={maxConnections}, errorId={errorId}" )
        {
        }
    }
}
