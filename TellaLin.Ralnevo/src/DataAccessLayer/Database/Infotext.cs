/*
 * Maps a row of the DF_INFOS table to an info text entity holding the text, its type, a validity
 * window and separate user and device restrictions. Each restriction pairs a ValidFor context with
 * a list of users or devices. The explicit IInfotext properties convert between the interface
 * element types and the concrete User and Device lists behind them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    [Table("DF_INFOS")]
    public class Infotext : Entity, IInfotext
    {
        #region Fields

        private List<User> users = new List<User>();

        private DateTime? validSince;
        private DateTime? validUntil;

        #endregion

        #region Properties

        [PropertyName("TYPE")]
        [DefaultValue(InfoType.Common)]
        [Required]
        public InfoType InfoType { get; set; }

        /// <summary>
        ///     Der InfoText
        /// </summary>
        [PropertyName("TXT")]
        [Required]
        [PropertyLength(255)]
        public string Text { get; set; }

        /// <summary>
        ///     Falls der Nutzenden-Kontext irgendwelche Einschränkungen hat
        /// </summary>
        [PropertyName("CONTEXT")]
        [DefaultValue(ValidFor.ValidForAll)]
        [Required]
        public ValidFor UserContext { get; set; }

        /// <summary>
        ///     Der Infotext wird für die angegebenen Nutzer angezeigt, wenn UserContext auf ValidForSelected gesetzt ist
        /// </summary>
        [PropertyName("USERS")]
        public List<User> Users
        {
            get { return this.users; }
            set
            {
                if (value == this.users)
                    return;

                this.users = value;
            }
        }

        /// <see cref="Users" />
        List<ICoreUser> IInfotext.Users
        {
            // Builds a new list on each call, so adding to or removing from the returned list
            // leaves the stored users unchanged; a null user list yields null.
            get { return this.users?.Cast<ICoreUser>().ToList(); }
            // A null value is stored as null here, unlike the device list below.
            set { this.users = value?.CloneCollection<User, ICoreUser>(); }
        }

        [PropertyName("VALID_SINCE")]
        public DateTime? ValidSince
        {
            get { return this.validSince; }
            // Keeps only the date part, so a value of 14:30 on some day is stored as midnight of
            // that day; null stays null.
            set { this.validSince = value?.Date; }
        }

        [PropertyName("VALID_UNTIL")]
        public DateTime? ValidUntil
        {
            get { return this.validUntil; }
            set { this.validUntil = value?.Date; }
        }

        [PropertyName("DEVICE_CONTEXT")]
        [DefaultValue(ValidFor.ValidForAll)]
        [Required]
        public ValidFor DeviceContext { get; set; }

        [PropertyName("DEVICE")]
        [BindPropertyTo(typeof(Device))]
        public List<Device> ValidDevices { get; set; } = new List<Device>();

        /// <summary>
        ///     Die Devices, für welche der infotext angezeigt wird (Falls <see cref="DeviceContext"/> auf <see cref="ValidFor.ValidForSelected"/> gesetzt ist)
        /// </summary>
        List<IDevice> IInfotext.ValidPzeMasters
        {
            // Never returns null: a null device list yields an empty list, and each call returns a
            // fresh list.
            get { return this.ValidDevices?.Cast<IDevice>().ToList() ?? new List<IDevice>(); }
            // A null value stores an empty list, so ValidDevices is not set to null through the
            // interface.
            set { this.ValidDevices = value?.CloneCollection<Device, IDevice>() ?? new List<Device>(); }
        }

        #endregion

        #region Public Methods

        public override IValueObject CreateNewObject()
        {
            // The new instance starts with empty user and device lists from the field
            // initializers.
            return new Infotext();
        }

        #endregion
    }
}
