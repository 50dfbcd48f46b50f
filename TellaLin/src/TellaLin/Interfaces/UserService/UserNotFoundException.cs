/*
 * Signals that no user matches a logon name, inserting that name into a resource message template.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.UserService
{
    [Serializable]
    public class UserNotFoundException : TellaLinException
    {
        public UserNotFoundException(string logonName)
            : base(string.Format(ExceptionResources.UserNotFoundException, logonName))
        {
        }
    }
}
