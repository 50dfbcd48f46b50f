/*
 * Declares the WCF service contract through which clients load and change transponders, infotexts,
 * devices, device logs, archived table sets and settings, and send commands to devices. Every
 * operation takes a TpAuthentication as its first argument. Errors come back as a TpFault value in
 * the signature: most operations hand it out through an out parameter, while GetInitialData,
 * SaveRalnevoSettings and PollAndIntegrateDeviceData return it. GetInitialData hands out the same
 * DTO types as the separate load operations in a single call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Ralnevo.Entities;


namespace TellaLin.Ralnevo
{
	/// <summary>
	/// ServiceContract and OperationContract mark what WCF exposes; a member added here without
	/// OperationContract would not be callable by clients.
	/// </summary>
	[ServiceContract]
	public interface IRalneVoService
	{
		/// <summary>
		/// Has two fault channels: the returned TpFault and archiveLogFault, so the archive log
		/// results carry a fault of their own. Its day counts and infotext filters match the
		/// parameters of LoadDeviceLogs, LoadArchivedTableSets and LoadInfotextOverview.
		/// </summary>
		[OperationContract]
		TpFault GetInitialData(TpAuthentication authentication, Guid? restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos, out List<TransponderDto> transponderDtos, out List<InfotextDto> infotextDtos, out List<DeviceLogDto> deviceLogDtos, out List<ArchiveTableSetDto> archiveLogDtos, out List<DeviceDto> deviceDtos, out RalnevoSettingsDto settingsDto, out TpFault archiveLogFault);

		#region Load Overviews
		[OperationContract]
		List<TransponderDto> LoadTransponderOverview(TpAuthentication authentication, out TpFault fault);

		[OperationContract]
		List<InfotextDto> LoadInfotextOverview(TpAuthentication authentication, out TpFault fault, Guid? restrictToUserId, Guid? restrictToDeviceId, bool onlyActive);

		[OperationContract]
		List<DeviceLogDto> LoadDeviceLogs(TpAuthentication authentication, out TpFault fault, int days);

		[OperationContract]
		List<DeviceDto> LoadDevices(TpAuthentication authentication, out TpFault fault);

		[OperationContract]
		List<ArchiveTableSetDto> LoadArchivedTableSets(TpAuthentication authentication, out TpFault fault, int days, string searchString);
		/// <summary>
		/// Takes its filters as one ArchiveTableSetSearchDto, whereas LoadArchivedTableSets takes a
		/// day count and a search string.
		/// </summary>
		[OperationContract]
		List<ArchiveTableSetDto> SearchArchivedTableSets(TpAuthentication authentication, out TpFault fault, ArchiveTableSetSearchDto searchDto);

		/// <summary>
		/// Returns the same List&lt;DeviceDto&gt; type as LoadDevices.
		/// </summary>
		[OperationContract]
		List<DeviceDto> LoadDeviceOverview(TpAuthentication authentication, out TpFault fault);
		#endregion

		#region Devices
		[OperationContract]
		DeviceDto AddDeviceManually(TpAuthentication authentication, out TpFault fault, DeviceDto deviceToAdd);

		/// <summary>
		/// dontSaveDevice is part of the request, so a caller can ask for the DeviceDto without
		/// asking for it to be saved.
		/// </summary>
		[OperationContract]
		DeviceDto AddDeviceAutomatically(TpAuthentication authentication, out TpFault fault, bool dontSaveDevice);

		[OperationContract]
		void DeleteDevices(TpAuthentication authentication, out TpFault fault, IEnumerable<Guid> deviceIds);

		[OperationContract]
		RalnevoSettingsDto LoadRalnevoSettings(TpAuthentication authentication, out TpFault fault);

		[OperationContract]
		TpFault SaveRalnevoSettings(TpAuthentication authentication, RalnevoSettingsDto settingsDto);
		#endregion

		#region Transponder
		[OperationContract]
		TransponderDto CreateTransponder(TpAuthentication authentication, out TpFault fault);

		[OperationContract]
		TransponderDto LoadTransponderForUser(TpAuthentication authentication, out TpFault fault, Guid userId);

		[OperationContract]
		TransponderDto LoadTransponder(TpAuthentication authentication, out TpFault fault, Guid transponderId);

		[OperationContract]
		void SaveTransponder(TpAuthentication authentication, out TpFault fault, TransponderDto transponder);

		/// <summary>
		/// Takes many DTOs in one call and reports through a single fault, unlike SaveTransponder.
		/// </summary>
		[OperationContract]
		void SaveTransponderList(TpAuthentication authentication, out TpFault fault, List<TransponderDto> transponder);

		[OperationContract]
		void DeleteTransponder(TpAuthentication authentication, out TpFault fault, IEnumerable<Guid> transponderIds);

		[OperationContract]
		void ImportTransponder(TpAuthentication authentication, out TpFault fault, List<TransponderDto> transponder);
		#endregion

		#region Infotexts
		/// <summary>
		/// userId and deviceId are nullable, so a caller may pass either or both as null.
		/// </summary>
		[OperationContract]
		InfotextDto CreateInfotext(TpAuthentication authentication, out TpFault fault, Guid? userId, Guid? deviceId);

		[OperationContract]
		InfotextDto LoadInfotext(TpAuthentication authentication, out TpFault fault, Guid infotextId);

		[OperationContract]
		void SaveInfotext(TpAuthentication authentication, out TpFault fault, InfotextDto infotext);

		[OperationContract]
		void SaveInfotextList(TpAuthentication authentication, out TpFault fault, List<InfotextDto> infotext);

		[OperationContract]
		void DeleteInfotexts(TpAuthentication authentication, out TpFault fault, IEnumerable<Guid> infotextIds);
		#endregion

		#region PZE Commands
		[OperationContract]
		List<DeviceDto> UpdateAllPzeMaster(TpAuthentication authentication, out TpFault fault);

		/// <summary>
		/// Targets one device by its serialNr string, while UpdateAllPzeMaster takes no device
		/// argument and returns a list.
		/// </summary>
		[OperationContract]
		DeviceDto UpdatePzeMaster(TpAuthentication authentication, out TpFault fault, string serialNr);

		/// <summary>
		/// Returns only a TpFault, so callers get no device data back from this call.
		/// </summary>
		[OperationContract]
		TpFault PollAndIntegrateDeviceData(TpAuthentication authentication);
		#endregion
	}
}
