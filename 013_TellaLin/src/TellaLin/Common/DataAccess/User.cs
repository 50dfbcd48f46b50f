using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>The core user as the modules link to it.</summary>
    [Table("TP_USERS")]
    public class User : Entity, ICoreUser
    {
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

        [PropertyName("LOGONNAME"), PropertyLength(255), Required, Unique]
        public string LogonName { get; set; }

        public override IValueObject CreateNewObject() => new User();
    }
}
