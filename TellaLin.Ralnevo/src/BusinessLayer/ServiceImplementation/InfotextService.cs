/*
 * Infotext operations for a caller-supplied database connection, each logged through the tech log
 * service before the call is passed to the infotext storage. Only searching adds logic: its
 * nullable restrictions and active flag become fields of an InfotextStub filter.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
  public class InfotextService : IInfotextService
  {
    public InfotextService(ITechLogService techLogService, IInfotextStorage infotextStorage)
    {
      TechLogService = techLogService;
      InfotextStorage = infotextStorage;
    }

    /// <summary>
    /// Set once by the constructor; protected getters let subclasses reach the same dependencies.
    /// </summary>
    protected IInfotextStorage InfotextStorage { get; private set; }
    protected ITechLogService TechLogService { get; private set; }

    /// <summary>
    /// A null user or device id means that dimension is left unfiltered; both can apply at once.
    /// </summary>
    public List<IInfotext> SearchInfotexts(ITellaLinConnection connection, Guid? restrictToUserId, Guid? restrictToDeviceId, bool onlyActive)
    {
      TechLogService.LogMethodInvocation(GetType(), nameof(SearchInfotexts), restrictToUserId, onlyActive);

      var infotextStub = new InfotextStub();

      if (restrictToUserId != null)
      {
        infotextStub.Users.Add(new CoreUserStub { UserId = restrictToUserId.Value });
        // The selected-only context is set only alongside an added user, so the stub's default
        // context stays in force otherwise.
        infotextStub.UserContext = ValidFor.ValidForSelected;
      }

      if (restrictToDeviceId != null)
      {
        infotextStub.ValidPzeMasters.Add(new DeviceStub { Id = restrictToDeviceId.Value });
        infotextStub.DeviceContext = ValidFor.ValidForSelected;
      }

      if (onlyActive)
      {
        // Both bounds get the same value, today, so the filter window is that single day.
        infotextStub.ValidSince = infotextStub.ValidUntil = TimeHelper.Today;
      }

      // ToList copies the storage result into a new list for the caller.
      return InfotextStorage.SearchInfotexts(connection, infotextStub).ToList();
    }

    /// <summary>
    /// Null user or device ids are passed to storage unchanged.
    /// </summary>
    public IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId)
    {
      TechLogService.LogMethodInvocation(GetType(), nameof(CreateInfotext), userId, deviceId);
      return InfotextStorage.CreateInfotext(connection, userId, deviceId);
    }

    public IInfotext LoadInfotext(ITellaLinConnection connection, Guid infotextId)
    {
      TechLogService.LogMethodInvocation(GetType(), nameof(LoadInfotext), infotextId);
      return InfotextStorage.LoadInfotext(connection, infotextId);
    }

    public void SaveInfotext(ITellaLinConnection connection, IInfotext infotext)
    {
      TechLogService.LogMethodInvocation(GetType(), nameof(SaveInfotext), infotext);
      InfotextStorage.SaveInfotext(connection, infotext);
    }

    public void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infoTextIds)
    {
      TechLogService.LogMethodInvocation(GetType(), nameof(DeleteInfotexts), infoTextIds);
      InfotextStorage.DeleteInfotexts(connection, infoTextIds);
    }
  }
}
