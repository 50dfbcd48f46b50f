/*
 * Serializable user record that implements ICoreUser on EntityStub, with a static helper that
 * builds a display name from the user name and logon name.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class UserStub : EntityStub, ICoreUser
    {
        /// <summary>
        /// Alias of Id: reading or writing UserId reads or writes the same stored value.
        /// </summary>
        public Guid UserId
        {
            get => Id;
            set => Id = value;
        }
        public string UserName { get; set; }
        public string UserCode { get; set; }
        public string LogonName { get; set; }

        /// <summary>"Name (logon)", or the one of them that is set.</summary>
        public static string GetSaveAsName(string userName, string logonName)
            => string.IsNullOrEmpty(userName) ? logonName : string.IsNullOrEmpty(logonName) ? userName : $"{userName} ({logonName})";
    }
}
