/*
 * Entity contract holding the contact details sent with an upgrade offer request.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Licensing
{
    public interface IRequestUpgradeOffer : IEntity
    {
        string FullName { get; set; }
        string Company { get; set; }
        string Email { get; set; }
        string Phone { get; set; }

    }
}
