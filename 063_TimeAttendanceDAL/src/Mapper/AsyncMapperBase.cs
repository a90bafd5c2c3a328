namespace TimeAttendanceDAL.Mapper
{
    /// <summary>
    /// The base the attendance mappers name beside IItemAsyncMapper; each declares its own MapAsync and
    /// MapListAsync, so the base holds no member.
    /// </summary>
    public abstract class AsyncMapperBase<TSource, TDestination>
    {
    }
}
