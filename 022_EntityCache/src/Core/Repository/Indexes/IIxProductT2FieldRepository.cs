namespace EntityCache.Core.Repository.Indexes
{
    /// <summary>
    /// Word index of products; its table is named by the repository that implements it.
    /// </summary>
    public interface IIxProductT2FieldRepository : IIxRepository
    {
    }
}
