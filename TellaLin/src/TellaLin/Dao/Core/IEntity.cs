/*
 * The minimal entity contract: a Guid identity and an IsNew flag.
 */
using System;

namespace TellaLin.Dao.Core
{
    public interface IEntity
    {
        Guid Id { get; set; }
        bool IsNew { get; set; }
    }
}
