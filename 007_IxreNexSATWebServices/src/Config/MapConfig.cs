/*
 * Registers AutoMapper maps in both directions between GetStatusResultDto and StatusResponseItem
 * through one profile; Initialize configures the static Mapper and must run before any mapping
 * call.
 */
using AutoMapper;
using IxreNex.SATWebServices.Entities.Status;
using IxreNex.SATWS.CfdiDownload.Models;

namespace IxreNex.SATWebServices.Config
{
    public class MapConfig
    {
        public static void Initialize()
        {
            Mapper.Initialize(cfg =>
            {
                cfg.AddProfile<AutoMapperProfile>();
            });
        }
    }

    public class AutoMapperProfile : Profile
    {
        public AutoMapperProfile()
        {
            CreateMap<GetStatusResultDto, StatusResponseItem>();

            CreateMap<StatusResponseItem, GetStatusResultDto>();
        }


    }
}
