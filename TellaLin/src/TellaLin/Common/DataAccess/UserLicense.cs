/*
 * Links a user to an application licence, giving the user one of its keys.
 */
using System;
using PrilaVia.Data;
using TellaLin.Dao.Licensing;

namespace TellaLin.Common.DataAccess
{
    [Table("TP_USERLICENSES")]
    public class UserLicense : Entity, IUserLicense
    {
        [PropertyName("USERID"), Required]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        /// <summary>
        /// AppKey sits on this row as well as on the licence it points to.
        /// </summary>
        [PropertyName("APPKEY"), PropertyLength(8), Required]
        public string AppKey { get; set; }

        [PropertyName("APPLICATIONLICENSEID"), Required]
        [ForeignKey(typeof(ApplicationLicense), "Id")]
        public Guid ApplicationLicenseId { get; set; }

        public override IValueObject CreateNewObject() => new UserLicense();
    }
}
