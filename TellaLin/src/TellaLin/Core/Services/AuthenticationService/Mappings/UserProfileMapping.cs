/*
 * Maps users between ICoreUser and UserProfileDto in both directions; Init registers both maps
 * once, and the two extension methods use those maps and return null for null.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.AuthenticationService.Mappings
{
    public static class UserProfileMapping
    {
        private static bool isInitialized;

        public static void Init()
        {
            if (isInitialized)
                return;
            // Email is skipped, so a converted DTO leaves Email as the DTO itself sets it.
            Mapper.CreateMap<ICoreUser, UserProfileDto>()
                .ForMember(dto => dto.Email, opt => opt.Ignore())
                .AssertConfigurationIsValid();
            // The reverse map builds a CoreUserStub, taking UserId from the DTO's Id and leaving
            // IsNew untouched.
            Mapper.CreateMap<UserProfileDto, CoreUserStub>()
                .ForMember(user => user.UserId, opt => opt.MapFrom(dto => dto.Id))
                .ForMember(user => user.IsNew, opt => opt.Ignore())
                .AssertConfigurationIsValid();
            isInitialized = true;
        }

        public static UserProfileDto ToUserProfileDto(this ICoreUser user) => user == null ? null : Mapper.Map<ICoreUser, UserProfileDto>(user);

        public static ICoreUser ToCoreUser(this UserProfileDto user) => user == null ? null : Mapper.Map<UserProfileDto, CoreUserStub>(user);
    }
}
