/*
 * A project-user pair that is also an IEntity, so it has its own Id and IsNew.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Projects
{
    public interface IProjectUserRelation : IProjectUser, IEntity
    {
    }
}
