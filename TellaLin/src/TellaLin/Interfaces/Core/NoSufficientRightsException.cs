/*
 * Rights failure as a TellaLinException with a fixed message; its constructor takes no details.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.Core
{
    [Serializable]
    public class NoSufficientRightsException : TellaLinException
    {
        public NoSufficientRightsException()
            : base("The user has no sufficient rights for this action.")
        {
        }
    }
}
