/*
 * A serializable implementation of IEntity that holds an Id and an IsNew flag.
 */
using System;

namespace TellaLin.Dao.Core
{
    [Serializable]
    public class EntityStub : IEntity
    {
        public Guid Id { get; set; }
        public bool IsNew { get; set; }
    }
}
