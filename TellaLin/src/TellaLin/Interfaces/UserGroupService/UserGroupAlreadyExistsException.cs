/*
 * Signals that a user group already exists, with a message built from a resource format string.
 */
using System;
using TellaLin.Enums.Groups;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.UserGroupService
{
    [Serializable]
    public class UserGroupAlreadyExistsException : TellaLinException
    {
        /// <summary>
        /// The format receives the name and the group type's ToString text as its two arguments.
        /// </summary>
        public UserGroupAlreadyExistsException(string name, GroupType groupType)
            : base(string.Format(ExceptionResources.UserGroupAlreadyExistsException, name, groupType.ToString()))
        {
        }
    }
}
