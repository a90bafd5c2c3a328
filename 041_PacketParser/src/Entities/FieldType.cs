namespace PacketParser.Entities
{
    /// <summary>The technical details of a product (PrdTechnicalBusiness.TechnicalType 1 to 8).</summary>
    public enum FieldType : short
    {
        TechnicalSubInfo1 = 1,
        TechnicalSubInfo2 = 2,
        TechnicalSubInfo3 = 3,
        TechnicalSubInfo4 = 4,
        TechnicalSubInfo5 = 5,
        TechnicalSubInfo6 = 6,
        TechnicalSubInfo7 = 7,
        TechnicalSubInfo8 = 8,
    }
}
