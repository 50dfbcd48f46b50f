/*
 * A marker interface that extends IEntity without adding members; AuditEntityStub implements it.
 */
namespace TellaLin.Dao.Core
{
    public interface IAuditEntity : IEntity
    {
    }
}
