/*
 * Converts settings between the IRalnevoSettings interface and RalnevoSettingsDto in both
 * directions, using maps registered once with the shared static Mapper. Init registers both maps
 * and checks each configuration. The two extension methods then pass non-null inputs to Mapper.Map
 * and return null for null inputs. Members pair up by name, except that RoundPrecisionInMinutes on
 * the interface corresponds to TimeRecordingPrecision on the DTO. Call Init before either
 * conversion so the maps they rely on exist.
 */
namespace TellaLin.Ralnevo.Mappings
{
    using PrilaVia.Utils.Mapping;
    using TellaLin.Ralnevo.DataAccessLayer.Database;
    using TellaLin.Ralnevo.Entities;

    public static class RalnevoSettingsMapping
    {
        /// <summary>
        /// Set only at the end of Init, after both maps are created and checked; if either step
        /// throws first, it stays false and the next Init call tries the registration again.
        /// </summary>
        private static bool isInitialized;

        public static void Init()
        {
            // Makes repeated Init calls return early, so later calls do not register the maps a
            // second time.
            if (isInitialized)
            {
                return;
            }

            // Forward map: the six DTO members marked Ignore are not read from the interface, so
            // this map leaves them unset; the other eight are copied, for example
            // TimeRecordingPrecision is filled from RoundPrecisionInMinutes.
            Mapper.CreateMap<IRalnevoSettings, RalnevoSettingsDto>()
                .ForMember(
                    dto => dto.DefaultProjectId,
                    opt => opt.MapFrom(src => src.DefaultProjectId))

                .ForMember(
                    dto => dto.DefaultTaskId,
                    opt => opt.MapFrom(src => src.DefaultTaskId))
                .ForMember(
                    dto => dto.TimeRecordingPrecision,
                    opt => opt.MapFrom(src => src.RoundPrecisionInMinutes))
                .ForMember(
                    dto => dto.ShortBusinessTripProjectId,
                    opt => opt.MapFrom(src => src.ShortBusinessTripProjectId))
                .ForMember(
                    dto => dto.TransponderLengthOfId,
                    opt => opt.MapFrom(src => src.TransponderLengthOfId))
                .ForMember(
                    dto => dto.KarenzzeitBeiAnmeldung,
                    opt => opt.Ignore())
                .ForMember(
                    dto => dto.KarenzzeitBeiAbmeldung,
                    opt => opt.Ignore())
                .ForMember(
                    dto => dto.InfoMailSending,
                    opt => opt.Ignore())
                .ForMember(
                    dto => dto.SickTemperatureProjectId,
                    opt => opt.Ignore())
                .ForMember(
                    dto => dto.SickTemperatureTaskId,
                    opt => opt.Ignore())
                .ForMember(
                    dto => dto.SpecificMailAddressForInfoMail,
                    opt => opt.Ignore())
                .ForMember(
                    dto => dto.UserCanOnlyBookInBetweenJoiningAndLeaving,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookInBetweenJoiningAndLeaving))
                .ForMember(
                    dto => dto.UserCanNotBookOnPlannedAbsence,
                    opt => opt.MapFrom(src => src.UserCanNotBookOnPlannedAbsence))
                .ForMember(
                    dto => dto.UserCanOnlyBookOnRegularWorkdays,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookOnRegularWorkdays))
                .AssertConfigurationIsValid();

            // Reverse map covers the same eight members as the forward map and turns
            // TimeRecordingPrecision back into RoundPrecisionInMinutes; the check is given a
            // RalnevoSettingsStub, the same concrete type that ToRalnevoSettings maps onto.
            Mapper.CreateMap<RalnevoSettingsDto, IRalnevoSettings>()
                .ForMember(
                    dto => dto.DefaultProjectId,
                    opt => opt.MapFrom(src => src.DefaultProjectId))
                .ForMember(
                    dto => dto.DefaultTaskId,
                    opt => opt.MapFrom(src => src.DefaultTaskId))
                .ForMember(
                    dto => dto.RoundPrecisionInMinutes,
                    opt => opt.MapFrom(src => src.TimeRecordingPrecision))
                .ForMember(
                    dto => dto.ShortBusinessTripProjectId,
                    opt => opt.MapFrom(src => src.ShortBusinessTripProjectId))
                .ForMember(
                    dto => dto.TransponderLengthOfId,
                    opt => opt.MapFrom(src => src.TransponderLengthOfId))
                .ForMember(
                    dto => dto.UserCanOnlyBookInBetweenJoiningAndLeaving,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookInBetweenJoiningAndLeaving))
                .ForMember(
                    dto => dto.UserCanNotBookOnPlannedAbsence,
                    opt => opt.MapFrom(src => src.UserCanNotBookOnPlannedAbsence))
                .ForMember(
                    dto => dto.UserCanOnlyBookOnRegularWorkdays,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookOnRegularWorkdays))
                .AssertConfigurationIsValid(new RalnevoSettingsStub());
            isInitialized = true;
        }

        public static RalnevoSettingsDto ToRalnevoSettingsDto(
            this IRalnevoSettings settings)
        {
            // A null input returns null without reaching Mapper, so callers can convert optional
            // settings without checking first.
            if (settings == null)
            {
                return null;
            }

            return Mapper.Map<IRalnevoSettings, RalnevoSettingsDto>(settings);
        }

        public static IRalnevoSettings ToRalnevoSettings(
            this RalnevoSettingsDto settings)
        {
            // Same null rule as ToRalnevoSettingsDto: null yields null, and no stub is created.
            if (settings == null)
            {
                return null;
            }

            // Maps onto a fresh RalnevoSettingsStub, so the result never shares state with an
            // existing settings object; members not configured in the reverse map keep the stub's
            // values.
            return Mapper.Map<RalnevoSettingsDto, IRalnevoSettings>(settings, new RalnevoSettingsStub());
        }
    }
}
