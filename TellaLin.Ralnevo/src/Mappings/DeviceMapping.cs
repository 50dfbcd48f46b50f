/*
 * Registers two maps on the static Mapper and adds extension methods that convert device entities
 * to DTOs and back. Init must run before ToDeviceDto or ToDevice are used, and a static flag makes
 * repeated calls return early. Going to the DTO, the address details are folded into one
 * Connection string. Going back, that string is parsed again and the result is always an IP stub.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Entities;

namespace TellaLin.Ralnevo.Mappings
{
    public static class DeviceMapping
    {
        /// <summary>
        /// Set only after both maps pass validation, so if an assertion throws, a later Init call
        /// builds the maps again.
        /// </summary>
        private static bool isInitialized;

        public static void Init()
        {
            if (isInitialized)
            {
                return;
            }
            Mapper.CreateMap<IDevice, DeviceDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.SerialNr, opt => opt.MapFrom(src => src.SerialNr))
                .ForMember(dto => dto.ServiceRequest, opt => opt.MapFrom(src => src.ServiceRequest))
                .ForMember(dto => dto.IpConnectionType, opt => opt.MapFrom(src => src.IpConnectionType))
                .ForMember(dto => dto.Connection, opt => opt.MapFrom(src=>src.Connection==Enums.ConnectionType.IP?$"{src.IpAddress}:{src.Port}":$"COM {src.ComPort}"))
                .ForMember(dto => dto.LastAlivePing, opt => opt.MapFrom(src=>src.LastAlivePing))
                .ForMember(dto => dto.DeviceType, opt => opt.MapFrom(src=>src.DeviceType))
                .AssertConfigurationIsValid();
            

            Mapper.CreateMap<DeviceDto, DeviceStub>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsNew, opt => opt.Ignore())
                .ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.Connection, opt => opt.MapFrom(src => Enums.ConnectionType.IP))
                .ForMember(dto => dto.IpAddress, opt => opt.MapFrom(src => src.Connection.Split(':')[0]))
                .ForMember(dto => dto.Port, opt => opt.MapFrom(src =>
                {
                    // "host:9100" yields 9100, while no colon, several colons or a non-numeric
                    // port each fall back to 8000.
                    var srcSplit = src.Connection.Split(':');
                    if (srcSplit.Length == 2)
                    {

                        var port = srcSplit[1];

                        if (int.TryParse(port, out int p))
                        {
                            return p;
                        }

                        return 8000;
                    }

                    return 8000;
                }))
                .ForMember(dto => dto.DeviceId, opt => opt.Ignore())
                .ForMember(dto => dto.IpConnectionType, opt => opt.MapFrom(src => src.IpConnectionType))
                .ForMember(dto => dto.ChannelId, opt => opt.Ignore())
                .ForMember(dto => dto.ComPort, opt => opt.Ignore())
                .ForMember(dto => dto.BaudRate, opt => opt.Ignore())
                .ForMember(dto => dto.SerialNr, opt => opt.MapFrom(src => src.SerialNr))
                .ForMember(dto => dto.ServiceRequest, opt => opt.MapFrom(src => src.ServiceRequest))
                .ForMember(dto => dto.LastAlivePing, opt => opt.Ignore())
                .ForMember(dto => dto.DeviceType, opt => opt.MapFrom(src=>src.DeviceType))
                .AssertConfigurationIsValid();

            isInitialized = true;


        }

        public static DeviceDto ToDeviceDto(this IDevice device)
        {
            // A null device returns null without reaching the mapper.
            if (device == null)
            {
                return null;
            }

            return Mapper.Map<IDevice, DeviceDto>(device);
        }

        public static IDevice ToDevice(this DeviceDto deviceDto)
        {
            // IsNew, DeviceId, ChannelId, ComPort, BaudRate and LastAlivePing are ignored by this
            // map, so the stub keeps its own values for them.
            return Mapper.Map<DeviceDto, DeviceStub>(deviceDto);
        }
    }
}
