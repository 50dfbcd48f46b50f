/*
 * Signals that a user with the given logon name already exists, placing that name into a resource
 * message template.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.UserService
{
    [Serializable]
    public class UserAlreadyExistsException : TellaLinException
    {
        public UserAlreadyExistsException(string logonName)
            : base(string.Format(ExceptionResources.UserAlreadyExistsException, logonName))
        {
        }
    }
}
