using System;
using PrilaVia.Data;
using TellaLin.Dao.Core;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// A stored object: its key is the column ID; a new one has a new Id and IsNew set.
    /// </summary>
    [Serializable]
    public abstract class Entity : IValueObject, IEntity
    {
        protected Entity()
        {
            Id = Guid.NewGuid();
            IsNew = true;
        }

        [PropertyName("ID"), Required]
        public Guid Id { get; set; }

        [Ignore]
        public bool IsNew { get; set; }

        [Ignore]
        public int InternalId { get; set; }

        public abstract IValueObject CreateNewObject();
    }
}
