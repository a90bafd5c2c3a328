using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// State of an issued (payable) cheque after each operation on it. Skip is the zero value: the
    /// cheque is still payable and no operation has been applied.
    /// </summary>
    public enum ENCheckSHStatus : short
    {
        [PersianName("پرداختنی")]
        Skip = 0,

        [PersianName("اعلام وصول")]
        Elam_Vosol = 1,

        [PersianName("پرداخت شده")]
        Pardakht_Shode = 2,

        [PersianName("برگشت زدن")]
        Bargasht_Zadan = 3,

        [PersianName("ابطال")]
        Ebtal = 4,

        [PersianName("پرداخت شده برگشتی")]
        Pardakht_Shode_Bargashti = 5,

        [PersianName("عودت به پرداختنی انتظامی")]
        Odat_Be_Pardakhtani_Entezami = 6,

        /// <summary>
        /// Other names used by callers for the same states.
        /// </summary>
        [PersianName("پرداخت شده")]
        PardakhtShode = Pardakht_Shode,

        [PersianName("پرداخت شده")]
        Pardakht = Pardakht_Shode,

        [PersianName("برگشت زدن")]
        Bargashti = Bargasht_Zadan,

        [PersianName("برگشت زدن")]
        Returned = Bargasht_Zadan,

        // States callers name beside the seven above.
        [PersianName("عودت از انتظامی")]
        OdatEntezami = 7,
        [PersianName("عودت وصولی")]
        OdatVosoli = 8,
        [PersianName("انتظامی موجود")]
        MojodiEntezami = 9,
        [PersianName("انتظامی عودت شده")]
        OdatShode = 10,
        [PersianName("تایید شده")]
        تایید_شده = 11,
        eghdameAzHesabeEntezami = 12,
        ApprovedEntezami = 13,
        OdatEntezamiToMojod = 14,
        PardakhtAzDastRafteh = 15,
        OdatBedehkar = 16,
        Aghab = 17,
        // A state a loaded payment leaves its cheques out for (PardakhtPersistenceRepositoryBase.GetAsync).
        SabteOarpha = 18,
        // A state the fiscal-year document transfer (033 TransferDocumentConfig) leaves out.
        Sent = 19,
        // The state an issued assurance cheque (033 frmPardakhtAssuranceCheque) is read in when new.
        ExtraBars = 20,
    }
}
