/*
 * Builds device log records from devices. Init registers a map from IDevice to DeviceLogStub, and
 * ToDeviceLog uses that map and then fills in the upload type and error text that the map skips.
 * Init must run before ToDeviceLog. The static flag is set only after the whole map chain
 * completes, so later Init calls do nothing.
 */
using System;
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;

using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.BusinessLayer.Mappings
{
    public static  class DeviceLogMapping
    {
        private static bool isInitialized;

        public static void Init()
        {
            if (isInitialized) return;
            // Each mapping gets a fresh Id, and Created is stamped by TimeHelper.Now when the
            // mapping runs, not when the map is registered.
            Mapper.CreateMap<IDevice, DeviceLogStub>()
                .ForMember(dto => dto.Id, opt =>
                    opt.MapFrom(src => Guid.NewGuid()))
                .ForMember(dto => dto.Connection, opt =>
                    opt.MapFrom(src =>
                    {
                        // IP devices show their address and RS232 devices "Com" plus the port, so
                        // port 3 gives "Com3". Any other connection type leaves the value empty.
                        var connection = String.Empty;
                        if (src.Connection == ConnectionType.IP)
                            connection = $"{src.IpAddress}";
                        if (src.Connection == ConnectionType.RS232)
                            connection = $"Com{src.ComPort}";
                        return connection;
                    }))
                .ForMember(dto => dto.Description, opt =>
                    opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.SerialNr, opt =>
                    opt.MapFrom(src => src.SerialNr))
                .ForMember(dto => dto.UploadType, opt =>
                    opt.Ignore())
                .ForMember(dto => dto.Created, opt =>
                    opt.MapFrom(src => TimeHelper.Now()))
                .ForMember(dto => dto.IsNew, opt =>
                    opt.Ignore())
                .ForMember(dto => dto.Error, opt =>
                    opt.Ignore())
                .AssertConfigurationIsValid();
            isInitialized = true;
        }

        public static DeviceLogStub ToDeviceLog(this IDevice device, UploadType uploadType, Exception exc = null)
        {
            var result = Mapper.Map<IDevice, DeviceLogStub>(device);
            result.UploadType = uploadType;
            // Error is never null: it holds the exception message or an empty string. IsNew, also
            // skipped by the map, is not set here.
            result.Error = exc != null ? exc.Message : String.Empty;
            return result;
        }
    }
}
