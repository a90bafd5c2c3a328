/*
 * Serves as a process-wide store of image bytes: every member is a static byte[] property with a
 * public setter, grouped by the screen area its name points to. Nothing in the class loads, copies
 * or checks these arrays, so each one stays null until something assigns it, and any code can
 * replace an image for all readers at any time. Because the properties are static, the values are
 * shared across the whole process rather than held per instance.
 */
using PacketParser.Assistance;

namespace EntityCache.Utilities
{
    public class ImageResourceManager
    {
        /// <summary>
        /// Images for the increase, decrease and delete actions on order rows.
        /// </summary>
        public static byte[] OrderIncreaseImage { get; set; }
        public static byte[] OrderDecreaseImage { get; set; }
        public static byte[] OrderDeleteImage { get; set; }

        #region Camel

        /// <summary>
        /// One image per source system named in the property, grouped in the Camel region.
        /// </summary>
        public static byte[] SourceAccounting { get; set; }
        public static byte[] SourceBaje { get; set; }
        public static byte[] SourceHesabYar { get; set; }
        public static byte[] SourceSefareshGir { get; set; }
        public static byte[] SourceWordPress { get; set; }
        public static byte[] SourceCrm { get; set; }
        public static byte[] SourceDepartment { get; set; }

        #endregion Camel

        /// <summary>
        /// Marker image for rows that carry an attachment.
        /// </summary>
        public static byte[] Attached { get; set; }

        /// <summary>
        /// One image per server delivery state, from none through sent, sent with error, delivered
        /// and delivery failed.
        /// </summary>
        public static byte[] ServerStatusNone { get; set; }
        public static byte[] ServerStatusSent { get; set; }
        public static byte[] ServerStatusSentError { get; set; }
        public static byte[] ServerStatusDelivered { get; set; }
        public static byte[] ServerStatusDeliveryFailed { get; set; }

        /// <summary>
        /// Images for the two sanad states, Movaghat and Daemi.
        /// </summary>
        public static byte[] SanadStatusMovaghat { get; set; }
        public static byte[] SanadStatusDaemi { get; set; }

        /// <summary>
        /// Toggle images for expanding and collapsing extra detail; ShowMoreDetail2 is a separate
        /// array from ShowMoreDetail.
        /// </summary>
        public static byte[] ShowMoreDetail { get; set; }
        public static byte[] ShowMoreDetail2 { get; set; }
        public static byte[] HideMoreDetail { get; set; }

        /// <summary>
        /// Images marking whether an item is inside or outside a template.
        /// </summary>
        public static byte[] InTemplate { get; set; }
        public static byte[] OutOfTemplate { get; set; }


        /// <summary>
        /// Images for the insert, update and delete menu entries.
        /// </summary>
        public static byte[] MenuInsert { get; set; }
        public static byte[] MenuUpdate { get; set; }
        public static byte[] MenuDelete { get; set; }

        /// <summary>
        /// Images for the two cheque period states named in the properties.
        /// </summary>
        public static byte[] ChequeAvalDore { get; set; }
        public static byte[] ChequeDuringDore { get; set; }
        
        public static byte[] EditImage { get; set; }

        /// <summary>
        /// One image per tax submission state: pending, failed, accepted and not sent.
        /// </summary>
        public static byte[] TaxPendingImage { get; set; }
        public static byte[] TaxFailedImage { get; set; }
        public static byte[] TaxAcceptedImage { get; set; }
        public static byte[] TaxNotSentImage { get; set; }
        
        #region CallImages

        /// <summary>
        /// Images for the call states in this region; readers pick one by the call's state.
        /// </summary>
        public static byte[] MissedCall { get; set; }
        public static byte[] IncomingCallAnswered { get; set; }
        public static byte[] IncomingCallCompleted { get; set; }
        public static byte[] Ringing { get; set; }
        public static byte[] OutCominigCallAnswered { get; set; }
        public static byte[] OutCominigCallCompleted { get; set; }

        #endregion CallImages

        /// <summary>
        /// Images for editing and deleting a depot receipt.
        /// </summary>
        public static byte[] DepotReceiptEdit { get; set; }
        public static byte[] DepotReceiptDelete { get; set; }

        /// <summary>
        /// Images for the ticket actions see, answer, status and delete, each a separate property.
        /// </summary>
        public static byte[] TicketSeeImage { get; set; }

        public static byte[] TicketAnswerImage { get; set; }

        public static byte[] TicketStatusImage { get; set; }

        public static byte[] TicketDeleteImage { get; set; }

        /// <summary>
        /// A separate property from ServerStatusNone; assigning one does not set the other.
        /// </summary>
        public static byte[] ServerStatus_None { get; set; }


        #region Bank images

        /// <summary>
        /// One logo per bank named in the property, each assigned independently and null until set.
        /// </summary>
        public static byte[] BankLogo_Dey { get; set; }
        public static byte[] BankLogo_EghtesadTelvebex { get; set; }
        public static byte[] BankLogo_Gardeshgari { get; set; }
        public static byte[] BankLogo_IranZamin { get; set; }
        public static byte[] BankLogo_KarAfarin { get; set; }
        public static byte[] BankLogo_Keshavarzi { get; set; }
        public static byte[] BankLogo_Markazi { get; set; }
        public static byte[] BankLogo_Maskan { get; set; }
        public static byte[] BankLogo_MehrIran { get; set; }
        public static byte[] BankLogo_Mellat { get; set; }
        public static byte[] BankLogo_Melli { get; set; }
        public static byte[] BankLogo_Parsian { get; set; }
        public static byte[] BankLogo_Pasargad { get; set; }
        public static byte[] BankLogo_Post { get; set; }
        public static byte[] BankLogo_Refah { get; set; }
        public static byte[] BankLogo_Resalat { get; set; }
        public static byte[] BankLogo_Saderat { get; set; }
        public static byte[] BankLogo_Saman { get; set; }
        public static byte[] BankLogo_SanadMadan { get; set; }
        public static byte[] BankLogo_Sepah { get; set; }
        public static byte[] BankLogo_Sarmaye { get; set; }
        public static byte[] BankLogo_Shahr { get; set; }
        public static byte[] BankLogo_Sina { get; set; }
        public static byte[] BankLogo_Tejarat { get; set; }
        public static byte[] BankLogo_ToseeSaderat { get; set; }
        public static byte[] BankLogo_ToseeTaavon { get; set; }

        #endregion Bank images
    }
}
