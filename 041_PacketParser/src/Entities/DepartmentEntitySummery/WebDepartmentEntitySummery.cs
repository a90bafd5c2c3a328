/*
 * Gathers eighteen per-entity summary objects for one department into a single container, one
 * property for each kind of entity, such as customers, cheques, products and users.
 */
namespace PacketParser.Entities.DepartmentEntitySummery
{
    public class WebDepartmentEntitySummery
    {
        /// <summary>
        /// Each property starts as a new instance, so a freshly built object has no null members;
        /// only assigning null through a setter can make one null, so callers can read nested
        /// summaries without checks unless something has reset them.
        /// </summary>
        public WebAghsatMEntitySummery AghsatM { get; set; } = new WebAghsatMEntitySummery();
        public WebAghsatShEntitySummery AghsatSh { get; set; } = new WebAghsatShEntitySummery();
        public WebChequeMEntitySummery ChequeM { get; set; } = new WebChequeMEntitySummery();
        public WebChequeShEntitySummery ChequeSh { get; set; } = new WebChequeShEntitySummery();
        public WebCustomerEntitySummery Customer { get; set; } = new WebCustomerEntitySummery();
        public WebCustomerGroupEntitySummery CustomerGroup { get; set; } = new WebCustomerGroupEntitySummery();
        public WebCustomerTitleEntitySummery CustomerTitle { get; set; } = new WebCustomerTitleEntitySummery();
        public WebKolEntitySummery Kol { get; set; } = new WebKolEntitySummery();
        public WebMoeinEntitySummery Moein { get; set; } = new WebMoeinEntitySummery();
        public WebTafsilEntitySummery Tafsil { get; set; } = new WebTafsilEntitySummery();
        public WebTafsilGroupEntitySummery TafsilGroup { get; set; } = new WebTafsilGroupEntitySummery();
        public WebLastPriceEntitySummery LastPrice { get; set; } = new WebLastPriceEntitySummery();
        public WebUserEntitySummery User { get; set; } = new WebUserEntitySummery();
        public WebProductEntitySummery Product { get; set; } = new WebProductEntitySummery();
        public WebProductGroupEntitySummery ProductGroup { get; set; } = new WebProductGroupEntitySummery();
        public WebProductVahedEntitySummery ProductVahed { get; set; } = new WebProductVahedEntitySummery();
        /// <summary>
        /// IntroductionMethod is typed with the Entities-qualified WebIntroductionMethodSummery,
        /// whose name lacks the EntitySummery suffix of the others.
        /// </summary>
        public Entities.WebIntroductionMethodSummery IntroductionMethod { get; set; } = new Entities.WebIntroductionMethodSummery();
        public WebFileInfoEntitySummery FileInfo { get; set; } = new WebFileInfoEntitySummery();
    }
}
