/*
 * Registers two object maps with the Mapping library and exposes extension methods that use them:
 * ITransponder to TransponderDto, and TransponderDto back to a TransponderStub returned as
 * ITransponder. Init must run before either extension method so that the pairs are registered; a
 * static flag makes later calls return at once. Nested users and devices are converted by their
 * own extension methods inside the maps.
 */
using System;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Entities;
using TellaLin.Ralnevo.Mappings;

namespace TellaLin.Ralnevo.Mappings
{
    public static class TransponderMapping
    {
        /// <summary>
        /// Set only after both maps were created and validated, so if registration throws, the next
        /// Init call runs the whole registration again.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Defines mappings for the Mapping library
        /// </summary>
        public static void Init()
        {
            if (isInitialized)
                return;

            // User is passed to ToUserProfileDto without a null check here, while a null
            // ValidPzeMasters stays null; IsLicensed is always set to false by this map.
            Mapper.CreateMap<ITransponder, TransponderDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.Context, opt => opt.MapFrom(src => src.Context))
                .ForMember(dto => dto.TransponderId, opt => opt.MapFrom(src => src.TransponderId))
                .ForMember(dto => dto.User, opt => opt.MapFrom(src => src.User.ToUserProfileDto()))
                .ForMember(dto => dto.ValidPzeMasters, opt => opt.MapFrom(src => src.ValidPzeMasters == null
                    ? null
                    : src.ValidPzeMasters.Select(pze => pze.ToDeviceDto()).ToList()))
                .ForMember(dto => dto.IsLicensed, opt => opt.UseValue(false))
                .AssertConfigurationIsValid();

            // The reverse map ignores IsNew and, when User is null, sets both the stub's User to
            // null and UserId to Guid.Empty; otherwise UserId is taken from User.Id.
            Mapper.CreateMap<TransponderDto, TransponderStub>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsNew, opt => opt.Ignore())
                .ForMember(dto => dto.Context, opt => opt.MapFrom(src => src.Context))
                .ForMember(dto => dto.TransponderId, opt => opt.MapFrom(src => src.TransponderId))
                .ForMember(dto => dto.User, opt => opt.MapFrom(src => src.User == null
                    ? null
                    : src.User.ToCoreUser()))
                .ForMember(dto => dto.ValidPzeMasters, opt => opt.MapFrom(src => src.ValidPzeMasters == null
                    ? null
                    : src.ValidPzeMasters.Select(pze => pze.ToDevice()).ToList()))
                .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.User == null
                    ? Guid.Empty
                    : src.User.Id))
                .AssertConfigurationIsValid();
            isInitialized = true;
        }

        public static TransponderDto ToTransponderDto(this ITransponder transponder)
        {
            return Mapper.Map<ITransponder, TransponderDto>(transponder);
        }

        public static ITransponder ToTransponder(this TransponderDto transponderDto)
        {
            // The result is a TransponderStub, handed back through its ITransponder interface.
            return Mapper.Map<TransponderDto, TransponderStub>(transponderDto);
        }

    }
}
