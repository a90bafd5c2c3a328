namespace JallaLio.Entities
{
    /// <summary>
    /// The kinds of a product's technical entries (Acc_PrdTechnical.TechnicalType); each fills one of the
    /// product's text fields T1 to T8 in that order, as EntityCache's web-service mapping reads them (1 to 8).
    /// </summary>
    public enum TechnicalProductType : short
    {
        RamVariz = 1,
        MemoryInside = 2,
        LcdBuildIn = 3,
        Darshahd = 4,
        BluTooth = 5,
        CPU = 6,
        GapGeri = 7,
        Netbook = 8,
    }
}
