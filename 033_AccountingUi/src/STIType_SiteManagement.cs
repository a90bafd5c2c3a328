/// <summary>
/// A short enum with one member, ListPrint, numbered 1, so the type's default value of 0 has no
/// name.
/// </summary>
public enum STIType_SiteManagement : short
{
    ListPrint = 1
}
