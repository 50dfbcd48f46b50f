/*
 * Registers a map from the settings interface to the settings entity once, and exposes an
 * extension method that applies it to a stored entity. Init must run before MergeRalnevoSettings,
 * because the merge depends on the map that Init registers with the shared Mapper.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Ralnevo.DataAccessLayer.Database;

namespace TellaLin.Ralnevo.DataAccessLayer.Mappings
{
    /// <summary>
    /// Maps IRalnevoSettings onto RalnevoSettings so incoming settings can be merged into a stored
    /// entity.
    /// </summary>
    public static class RalnevoSettingsMapping
    {
        /// <summary>
        /// Set only after the map is registered and validated, so if validation throws, this stays
        /// false and a later Init call registers the map again.
        /// </summary>
        private static bool isInitialized;

        public static void Init()
        {
            if ( isInitialized )
                return;

            Mapper.CreateMap<IRalnevoSettings, RalnevoSettings>()
                .ForMember( dto => dto.Id, opt => opt.Ignore() )
                .ForMember( dto => dto.InternalId, opt => opt.Ignore() )
                .ForMember( dto => dto.IsNew, opt => opt.Ignore() )
                .ForMember( dto => dto.DefaultProjectId, opt => opt.MapFrom( src => src.DefaultProjectId ) )
                .ForMember( dto => dto.DefaultTaskId, opt => opt.MapFrom( src => src.DefaultTaskId ) )
                .ForMember( dto => dto.ShortBusinessTripProjectId, opt => opt.MapFrom( src => src.ShortBusinessTripProjectId ) )
                .ForMember( dto => dto.RoundPrecisionInMinutes, opt => opt.MapFrom( src => src.RoundPrecisionInMinutes ) )
                .ForMember( dto => dto.TransponderLengthOfId, opt => opt.MapFrom( src => src.TransponderLengthOfId ) )
                .ForMember( dto => dto.UserCanOnlyBookInBetweenJoiningAndLeaving, opt => opt.MapFrom( src => src.UserCanOnlyBookInBetweenJoiningAndLeaving ) )
                .ForMember( dto => dto.UserCanNotBookOnPlannedAbsence, opt => opt.MapFrom( src => src.UserCanNotBookOnPlannedAbsence ) )
                .ForMember( dto => dto.UserCanOnlyBookOnRegularWorkdays, opt => opt.MapFrom( src => src.UserCanOnlyBookOnRegularWorkdays ) )
                .AssertConfigurationIsValid();

            isInitialized = true;
        }

        public static RalnevoSettings MergeRalnevoSettings( this RalnevoSettings settings, IRalnevoSettings mergeWith )
        {
            // mergeWith is the source and the existing settings object is the destination; callers
            // should use the returned object.
            return Mapper.Map( mergeWith, settings );
        }
    }
}
