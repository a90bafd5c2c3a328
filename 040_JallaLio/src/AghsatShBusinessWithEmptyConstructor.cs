/// <summary>
/// Subclass whose parameterless constructor passes the empty Guid's string to the base constructor.
/// </summary>
internal class AghsatShBusinessWithEmptyConstructor : EntityCache.Business.Accounting.Aghsat.AghsatShBusiness 
{

    public AghsatShBusinessWithEmptyConstructor() : base(System.Guid.Empty.ToString())
    {
    }

}
