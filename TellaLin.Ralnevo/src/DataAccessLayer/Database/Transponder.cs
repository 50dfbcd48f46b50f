/*
 * Maps the DF_TRANSPONDER table: a transponder id tied to one user, a validity context and the
 * devices it is valid for. The User property is not stored and only keeps UserId in step with it.
 * ValidDevices is exposed to ITransponder callers as a list of IDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    // Transponder Table Object
    [Table("DF_TRANSPONDER")]
    public class Transponder : Entity, ITransponder
    {

        [PropertyName("TRANSPONDERID"), PropertyLength(64), Required, Unique]
        public string TransponderId { get; set; }

        private ICoreUser user;

        [Ignore]
        public ICoreUser User
        {
            get { return user; }
            set
            {
                // Setting a user updates UserId, with null giving Guid.Empty; setting UserId
                // directly leaves this field unchanged.
                user = value;
                UserId = value != null ? value.Id : Guid.Empty;
            }
        }


        [PropertyName("USERID"), Required(), Unique]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        [PropertyName("CONTEXT"), Required()]
        public ValidFor Context { get; set; }


        [BindPropertyTo(typeof(Device))]
        [PropertyName("DEVICE")]
        public List<Device> ValidDevices { get; set; } = new List<Device>();


        List<IDevice> ITransponder.ValidPzeMasters
        {
            // Each get builds a new list, so adding to it does not change ValidDevices. A null
            // ValidDevices reads as an empty list, and assigning null stores an empty list.
            get => ValidDevices?.Cast<IDevice>().ToList() ?? new List<IDevice>();
            set => ValidDevices = value != null ? ObjectHelper.CloneCollection<Device, IDevice>(value) : new List<Device>();
        }




        #region ValueObejct Implementation

        public override IValueObject CreateNewObject()
        {
            return new Transponder();
        }

        #endregion

    }
}
