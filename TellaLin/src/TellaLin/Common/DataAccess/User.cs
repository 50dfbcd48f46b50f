/*
 * The stored user: names, code, logon name, password hash, rights and account type. The
 * interface's UserId maps onto the entity's Id.
 */
using System;
using PrilaVia.Data;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Common.DataAccess
{
    /// <summary>The core user as the modules link to it.</summary>
    [Table("TP_USERS")]
    public class User : Entity, IUser
    {
        /// <summary>
        /// UserId and Id are one value: setting UserId changes the key, and Ignore stops a second
        /// column.
        /// </summary>
        [Ignore]
        public Guid UserId
        {
            get => Id;
            set => Id = value;
        }

        [PropertyName("USERNAME"), PropertyLength(255), Required]
        public string UserName { get; set; }

        [PropertyName("USERCODE"), PropertyLength(32)]
        public string UserCode { get; set; }

        /// <summary>
        /// Unique keeps one user per logon name, so a lookup by logon name matches at most one row.
        /// </summary>
        [PropertyName("LOGONNAME"), PropertyLength(255), Required, Unique]
        public string LogonName { get; set; }

        /// <summary>
        /// The length fits a 32-character hex MD5 string; the column is not Required, so it may be
        /// empty.
        /// </summary>
        [PropertyName("MD5PASSHASH"), PropertyLength(32)]
        public string Md5PassHash { get; set; }

        [PropertyName("RIGHTS"), Required]
        public UserRights Rights { get; set; }

        [PropertyName("ACCOUNTTYPE"), Required]
        public UserAccountType UserAccountType { get; set; }

        /// <summary>
        /// Not stored; UserStub works it out from UserName and LogonName on each read.
        /// </summary>
        [Ignore]
        public string SaveAsName => UserStub.GetSaveAsName(UserName, LogonName);

        public override IValueObject CreateNewObject() => new User();
    }
}
