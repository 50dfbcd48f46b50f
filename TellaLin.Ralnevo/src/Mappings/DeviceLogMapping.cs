/*
 * Registers a one-time mapping from IDeviceLog to DeviceLogDto that copies seven members, and
 * provides an extension method that converts a log through that mapping. Init registers the map
 * that ToDeviceLogDto depends on.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Entities;

namespace TellaLin.Ralnevo.Mappings
{
    public static class DeviceLogMapping
    {
        /// <summary>
        /// This flag is set only after the configuration assertion passes, so later Init calls skip
        /// re-registering the map.
        /// </summary>
        private static bool isInitialized;

        public static void Init()
        {
            if (isInitialized)
            {
                return;
            }

            // If AssertConfigurationIsValid throws, isInitialized stays false.
            Mapper.CreateMap<IDeviceLog, DeviceLogDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.Connection, opt => opt.MapFrom(src => src.Connection))
                .ForMember(dto => dto.Created, opt => opt.MapFrom(src => src.Created))
                .ForMember(dto => dto.Error, opt => opt.MapFrom(src => src.Error))
                .ForMember(dto => dto.UploadType, opt => opt.MapFrom(src => src.UploadType))
                .ForMember(dto => dto.SerialNr, opt => opt.MapFrom(src => src.SerialNr))
                .AssertConfigurationIsValid();

            isInitialized = true;
        }

        /// <summary>
        /// Delegates to the static Mapper, so it uses whatever map Init registered.
        /// </summary>
        public static DeviceLogDto ToDeviceLogDto(this IDeviceLog DeviceLog)
        {
            return Mapper.Map<IDeviceLog, DeviceLogDto>(DeviceLog);
        }
    }
}
