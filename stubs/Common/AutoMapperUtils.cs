// Stand-in for the maker's framework (GALREVAN.Framework.Common), handing on to AutoMapper.
using AutoMapper;

namespace GALREVAN.Framework.Common;

public static class AutoMapperUtils
{
    public static IMapper GetIgnoreNullMapper<TSource, TDestination>() => IgnoreNullMapper<TSource, TDestination>.Mapper;

    private static class IgnoreNullMapper<TSource, TDestination>
    {
        public static readonly IMapper Mapper = new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDestination>()
            .ForAllMembers(o =>
            {
                var property = typeof(TSource).GetProperty(o.DestinationMember.Name);
                o.PreCondition((TSource source) => property?.GetValue(source) != null);
            })).CreateMapper();
    }
}
