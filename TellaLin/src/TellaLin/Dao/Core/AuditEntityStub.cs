/*
 * An EntityStub that also implements IAuditEntity, with no members of its own.
 */
using System;

namespace TellaLin.Dao.Core
{
    [Serializable]
    public class AuditEntityStub : EntityStub, IAuditEntity
    {
    }
}
