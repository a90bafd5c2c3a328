/// <summary>
/// Subclass whose parameterless constructor passes the empty Guid's string to the base constructor.
/// </summary>
internal class AghsatMBusinessWithEmptyConstructor : EntityCache.Business.Accounting.Aghsat.AghsatMBusiness 
{

    public AghsatMBusinessWithEmptyConstructor() : base(System.Guid.Empty.ToString())
    {
    }

}
