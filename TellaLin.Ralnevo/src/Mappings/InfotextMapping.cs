/*
 * Converts infotext records between the IInfotext interface and InfotextDto, in both directions,
 * through the shared static Mapper. Init registers both maps once and must run before either
 * extension method is used. ToInfotextDto reads an IInfotext into a DTO. ToInfotext builds an
 * InfotextStub from a DTO. Nested users and PZE master devices are converted element by element by
 * their own extension methods.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Ralnevo.Entities;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.Mappings
{
    public static class InfotextMapping
    {
        #region Fields

        /// <summary>
        /// Guards Init so that repeated calls do not register the maps a second time.
        /// </summary>
        private static bool isInitialized;

        #endregion

        #region Methods

        public static void Init()
        {
            if (isInitialized)
            {
                return;
            }
            // Each element is converted with ToUserProfileDto or ToDeviceDto. A null Users list
            // becomes an empty list. A null ValidPzeMasters stays null, so callers must handle
            // null there but not for Users.
            Mapper.CreateMap<IInfotext, InfotextDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.UserContext, opt => opt.MapFrom(src => src.UserContext))
                .ForMember(dto => dto.InfoType, opt => opt.MapFrom(src => src.InfoType))
                .ForMember(dto => dto.Text, opt => opt.MapFrom(src => src.Text))
                .ForMember(dto => dto.ValidSince, opt => opt.MapFrom(src => src.ValidSince))
                .ForMember(dto => dto.ValidUntil, opt => opt.MapFrom(src => src.ValidUntil))
                .ForMember(dto => dto.Users, opt => opt.MapFrom(src => src.Users == null
                    ? new List<UserProfileDto>()
                        : src.Users.Select((u => u.ToUserProfileDto())).ToList()))
                .ForMember(dto => dto.DeviceContext, opt => opt.MapFrom(src => src.DeviceContext))
                .ForMember(dto => dto.ValidPzeMasters, opt => opt.MapFrom(src => src.ValidPzeMasters == null
                    ? null
                    : src.ValidPzeMasters.Select((pze => pze.ToDeviceDto())).ToList()))
                .AssertConfigurationIsValid();

            // Same member layout in reverse, producing ICoreUser and device objects. IsNew is
            // ignored, so it keeps whatever value InfotextStub gives it.
            Mapper.CreateMap<InfotextDto, InfotextStub>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsNew, opt => opt.Ignore())
                .ForMember(dto => dto.UserContext, opt => opt.MapFrom(src => src.UserContext))
                .ForMember(dto => dto.InfoType, opt => opt.MapFrom(src => src.InfoType))
                .ForMember(dto => dto.Text, opt => opt.MapFrom(src => src.Text))
                .ForMember(dto => dto.ValidSince, opt => opt.MapFrom(src => src.ValidSince))
                .ForMember(dto => dto.ValidUntil, opt => opt.MapFrom(src => src.ValidUntil))
                .ForMember(dto => dto.Users, opt => opt.MapFrom(src => src.Users == null
                    ? new List<ICoreUser>()
                        : src.Users.Select((u => u.ToCoreUser())).ToList()))
                .ForMember(dto => dto.DeviceContext, opt => opt.MapFrom(src => src.DeviceContext))
                .ForMember(dto => dto.ValidPzeMasters, opt => opt.MapFrom(src => src.ValidPzeMasters == null
                    ? null
                    : src.ValidPzeMasters.Select((pze => pze.ToDevice())).ToList()))
                .AssertConfigurationIsValid();

            // Set only after both maps are created and asserted, so if either step throws, the
            // flag stays false and the next Init call tries again.
            isInitialized = true;
        }

        public static InfotextDto ToInfotextDto(this IInfotext info)
        {
            // Relies on the map that Init registers.
            return Mapper.Map<IInfotext, InfotextDto>(info);
        }

        public static IInfotext ToInfotext(this InfotextDto infoDto)
        {
            // The result is an InfotextStub, returned through its IInfotext interface.
            return Mapper.Map<InfotextDto, InfotextStub>(infoDto);
        }

        #endregion
    }
}
