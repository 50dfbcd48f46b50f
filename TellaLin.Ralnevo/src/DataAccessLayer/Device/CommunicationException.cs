/*
 * Exception whose message appends the channel id, communication type, string, value and timeout to
 * the given text as name=value pairs.
 */
using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    public class CommunicationException : Exception
    {
        public CommunicationException( string message, int channelId, int commType, string commString, int commValue, int timeout ) : base( $"{message}, channelId={channelId}, commType={commType}, commString={commString}, commValue={commValue}, timeout={timeout}" )
        {
        }
    }
}
