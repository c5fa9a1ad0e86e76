// Stand-in for the maker's framework (GALREVAN.Framework.Common), handing on to AutoMapper.
using AutoMapper;

namespace GALREVAN.Framework.Common;

public static class AutoMapperUtils
{
    public static IMapper GetIgnoreNullMapper<TSource, TDestination>() =>
        new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDestination>()
            .ForAllMembers(o => o.PreCondition((TSource source) => typeof(TSource).GetProperty(o.DestinationMember.Name)?.GetValue(source) != null))).CreateMapper();
}
