namespace PacketParser.Entities
{
    /// <summary>
    /// The group of records that one send-to-server job reports progress for
    /// (ISendData2Server.Group in EntityCache), so the sync window can say what is being sent.
    /// </summary>
    public enum SyncPart : short
    {
        All = 0,
        Accounting,
        Accounting_Sanads,
        CheckSh,
        Checks,
        ChequeReciepts,
        Cheques,
        CodingJobs,
        Customer,
        Department_Lk,
        Depot,
        Description,
        EntitySync,
        Essentials3,
        GhestAshkhas,
        Godowns,
        HesabBuilding,
        KolBusiness,
        LastPrice,
        MaxAcceptedPriority,
        NahaiAccountAndTafsil,
        Person,
        Product,
        RetrySyncData,
        Sellers,
        Serial,
        TafsilSanad1,
        Tafsilis,
        TransactionM,
        Visit,
        Web,
        locks,
    }
}
