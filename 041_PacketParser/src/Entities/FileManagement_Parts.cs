namespace PacketParser.Entities
{
    /// <summary>
    /// Part of the program a stored file belongs to; each part has its own folder (see
    /// Negasht.DirName). Stored as a short.
    /// </summary>
    public enum FileManagement_Parts : short
    {
        Slider = 0,
        LogoIconBanner = 1,
        PicPrd = 2,
        PicCustomer = 3,
        PicSign = 4,
        Ticket = 5,
        Other = 6,
        PicPrdGroup = 7,
        NPBackupService = 8,
        Temp = 9,
        Accounting = 10,
        Baje = 11,
        Global = 12,
        TimeAttendance = 13,
        ScaleDal = 14,
        Stimulsoft2013 = 15,
        Stimulsoft2018 = 16,
        Website = 17,
        AccountingSimulation = 18,
        AccountingInductionSimulation = 19,

        /// <summary>
        /// Other names used by callers for the same parts.
        /// </summary>
        Product = PicPrd,
        ProductPic = PicPrd,
        ProductGroup = PicPrdGroup,
        CustomerFace = PicCustomer,
        CustomerPicFace = PicCustomer,
        CustomerSign = PicSign,
        CustomerPicSign = PicSign,
        Customers = PicCustomer,
        Images = PicPrd,
        // Members EntityCache callers name.
        AccountingCheque = 20,
        BankDocument = 21,
        Banner = 22,
        Ext = 23,
        IDLight = 24,
        OtherPrdPics = 25,
        PardakhtCheckM = 26,
        Pardakht_CheckSh = 27,
        PricePublicPrds = 28,
        ReceptionCheck = 29,
        ServerFileFolder = 30,
        SiteSetting = 31,
        SubProduct = 32,
        Targets = 33,
        // Parts of the store side that JallaLio's file repository lists with the product photos.
        Store = 34,
        Brand = 35,
        FactorAccessoriesPhoto = 36,
        StoreItemReferencePhoto = 37,
        // The picture of a document status (frmSanadStatusReport).
        SanadStatusReportPic = 38,
        // The picture of a hotel room group (frmRoomGroupCreate).
        PersonalAvatar = 39,
        // Site-management uploads: a link's icon (033 FRMHyperlink) and the pictures of a contact page's text (033 CLSImage).
        HyperLinkImage = 40,
        Uploader_SiteManagement_Contacts = 41,
        // The programs the updater (039 Internet_Update) keeps up to date, and the updater itself.
        POS = 42,
        RESTAURANT = 43,
        MOBILE = 44,
        POS_ACCOUNTING = 45,
        TTMS = 46,
        Internet_Update = 47,
        // Members the main server (Server.Core) names.
        WebAccInfoLogo = 48,
        WebAccInfoPic = 49,
        WebFileInfo = 50,
        WebPaymentRecord = 51,
        WebPrdGroup = 52,
        WebProduct = 53,
        WebProductPic = 54,
        WebScale = 55,
        // Parts the main server's file class (050 CLSFileInfo) names: the site's index page, the program icons, the
        // updates of the Hamiar program, and the entities whose files are committed (bank, depot, employee, customer account).
        IndexHtml = 56,
        IconBin = 57,
        HamiarUpdate = 58,
        Bank = 59,
        Anbar = 60,
        Employee = 61,
        CustomerTafsil = 62,
        // The folder of every company's backups, whose address the main server hands an Android user (050 CLSUserInformation).
        AllCompanyBackUpRelativePath = 63,
    }
}
