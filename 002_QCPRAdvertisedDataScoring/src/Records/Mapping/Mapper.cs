using AutoMapper;
using QCPR.AdvertisedData.Scoring.Records.Dtos;

namespace QCPR.AdvertisedData.Scoring.Records.Mapping
{
    /// <summary>
    /// Maps the library's records to their transfer objects by member name, nested records
    /// included. A null source gives null.
    /// </summary>
    internal static class Mapper
    {
        private static readonly IMapper Instance = new MapperConfiguration(cfg =>
        {
            cfg.CreateMap<PerformanceDataInterpretation, PerformanceDataInterpretationDto>();
            cfg.CreateMap<Sample, SampleDto>();
            cfg.CreateMap<IndividualResult, IndividualResultDto>();
            cfg.CreateMap<IndividualSummary, IndividualSummaryDto>();
            cfg.CreateMap<SessionSummary, SessionSummaryDto>();
            cfg.CreateMap<SubSessionDataSet, SubSessionDataSetDto>();
            cfg.CreateMap<CompleteScoringDataSet, ScoringDataSetDto>();
        }).CreateMapper();

        public static TDestination Map<TDestination>(object source)
        {
            return source == null ? default : Instance.Map<TDestination>(source);
        }
    }
}
