namespace PacketParser.Scale
{
    /// <summary>
    /// Scale operations that can be locked; the scale client keeps the locked ones in the registry
    /// as a list of short values (UtilityService.AccessLevelKey, edited in frmAccessLevel).
    /// </summary>
    public enum FreezeScale : short
    {
        AddScale = 1,
        EditScale = 2,
        DeleteScale = 3,
        SetScaleMemory = 4,
        CopyDataInScale = 5,
        ReSetAllDataINScale = 6,
        DeleteAllMemoryInScale = 7,
        AddProduct = 8,
        EditProduct = 9,
        DeleteProduct = 10,
        ExportExcel = 11,
        PrintProducts = 12,
        AcceptMemory = 13,
        ChangeMemory = 14,
        DeleteAllDailySell = 15,
        SendRialToScale = 16,
        ChangeConnectionString = 17,
        AccessToConfigScale = 18
    }
}
