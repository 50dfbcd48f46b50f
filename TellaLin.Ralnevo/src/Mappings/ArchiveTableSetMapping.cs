#region

using PrilaVia.Utils.Mapping;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Entities;

#endregion

namespace TellaLin.Ralnevo.Mappings
{
    /// <summary>
    ///     API zum Mappen vom Domänmodelldatensatz auf DTO und umgekehrt.
    /// </summary>
    public static class ArchiveTableSetMapping
    {
        /// <summary>
        /// Guards Init against repeated calls; set only after both maps are created and validated,
        /// so a failed validation leaves it false and the next Init call retries.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        ///     Initialisiert und validiert das Mapping einmalig.
        /// </summary>
        public static void Init()
        {
            // CreateMap on every call would redefine the maps, so later calls return here without
            // changing anything.
            if (isInitialized)
            {
                return;
            }

            //Compilation of resulting table of CED, Transponder, PZE
            Mapper.CreateMap<IArchiveTableSet, ArchiveTableSetDto>()
                  .ForMember(dto => dto.Created, opt => opt.MapFrom(src => src.Created))
                  .ForMember(dto => dto.Error, opt => opt.MapFrom(src => src.Error))
                  .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                  .ForMember(dto => dto.LoggedTime, opt => opt.MapFrom(src => src.LoggedTime))
                  .ForMember(dto => dto.Processed, opt => opt.MapFrom(src => src.Processed))
                  .ForMember(dto => dto.TransponderId, opt => opt.MapFrom(src => src.TransponderId))
                  .ForMember(dto => dto.Usage, opt => opt.MapFrom(src => src.Usage))
                  .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId))
                  .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                  .ForMember(dto => dto.BookedTo,
                             opt => opt.MapFrom(src => string.IsNullOrEmpty(src.ProjectName)
                                                         || string.IsNullOrEmpty(src.TaskName)
                                                           ? !string.IsNullOrEmpty(src.ProjectName)
                                                                 ? src.ProjectName
                                                                 : string.Empty
                                                           : $"{src.ProjectName}/{src.TaskName}"))
                  .ForMember(dto => dto.Result, opt => opt.MapFrom(src => src.Result))
                  .ForMember(dto => dto.SerialNr, opt => opt.MapFrom(src => src.SerialNr))
                  .ForMember(dto => dto.Device, opt => opt.Ignore())
                  .AssertConfigurationIsValid();

            //Commands to retrieve the resulting table
            Mapper.CreateMap<ArchiveTableSetSearchDto, IArchiveTableSetSearch>()
                  .ForMember(dto => dto.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? src.Page * src.PageSize : 0))
                  .ForMember(dto => dto.LastRow,
                             opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : int.MaxValue))
                  .ForMember(dto => dto.SearchFromDate, opt => opt.MapFrom(src => src.SearchFromDate))
                  .ForMember(dto => dto.SearchToDate, opt => opt.MapFrom(src => src.SearchToDate))
                  .ForMember(dto => dto.SearchValue, opt => opt.MapFrom(src => src.SearchValue))
                  .ForMember(dto => dto.ShowFaultyEntries, opt => opt.MapFrom(src => src.ShowFaultyEntries))
                  // Diese Mappings sind absichtlich außen vorgelassen
                  //   Somit besteht die Möglichkeit das Mapping entsprechend zu erweitern
                  .IgnoreUnmappedProperties()
                  .AssertConfigurationIsValid(new ArchiveTableSetSearchStub());

            // Set last, so a throw from either AssertConfigurationIsValid keeps the class marked
            // as not initialized.
            isInitialized = true;
        }

        /// <summary>
        ///     Mappt einen <see cref="IArchiveTableSet" />-Datensatz in ein <see cref="ArchiveTableSetDto" />.
        /// </summary>
        /// <param name="tableSet">Der zu mappende <see cref="IArchiveTableSet" />-Datensatz.</param>
        /// <param name="device">Das zugehörige <see cref="IDevice" />-Info.</param>
        /// <returns>Das resultierende <see cref="ArchiveTableSetDto" />.</returns>
        public static ArchiveTableSetDto ToArchiveTableSetDto(this IArchiveTableSet tableSet, IDevice device)
        {
            // Init must have run before this, otherwise no map for this type pair exists. BookedTo
            // comes out as "Project/Task" only when both names are set, as the project name alone
            // when the task is empty, and as an empty string when the project is empty, even if a
            // task is given.
            var dto = Mapper.Map<IArchiveTableSet, ArchiveTableSetDto>(tableSet);
            // Device is ignored by the map, so without a device it keeps the DTO's default value.
            if (device != null)
            {
                dto.Device = device.Description;
            }

            return dto;
        }

        /// <summary>
        ///     Mappt ein <see cref="ArchiveTableSetSearchDto" /> in einen <see cref="IArchiveTableSetSearch" />-Datensatz.
        /// </summary>
        /// <param name="tableSetSearchDto">
        ///     Das <see cref="ArchiveTableSetSearchDto" /> mit den
        ///     Suchparametern.
        /// </param>
        /// <returns>Der resultierende <see cref="IArchiveTableSetSearch" />-Datensatz.</returns>
        public static IArchiveTableSetSearch ToArchiveTableSetSearch(this ArchiveTableSetSearchDto tableSetSearchDto)
        {
            // The stub is the target instance the map fills. FirstRow is Page * PageSize and
            // LastRow is (Page + 1) * PageSize; Page 2 with PageSize 50 gives rows 100 to 150.
            // Without paging the range is 0 to int.MaxValue. The products are not checked, so a
            // large Page times PageSize can overflow int.
            return Mapper.Map<ArchiveTableSetSearchDto, IArchiveTableSetSearch>(tableSetSearchDto,
                                                                                new ArchiveTableSetSearchStub());
        }
    }
}
