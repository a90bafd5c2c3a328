namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class FactorSettings {
        
        private ReturnedState sell_LowerThanBahayeTamamShodehField;
        
        private bool showBuyHazineField;
        
        private bool defSell_ResturanField;
        
        private bool sell_Resturan_ReceptionNaghdFormField;
        
        private bool sell_Resturan_ShowMaliatColField;
        
        private bool show_BazaryabFormField;
        
        private bool enable_BazaryabZaribField;
        
        private bool newFactorAfterSaveField;
        
        private bool pRDJozeeField;
        
        private bool viewBankNumberField;
        
        private ReturnedState sell_LowerThanBahayeTamamShodeh_MedField;
        
        private ReturnedState prdTekrariField;
        
        private bool newSerialField;
        
        private bool showTasviyeFormField;
        
        private bool factorFotroshgahiShowKalaField;
        
        private bool factorFotroshgahiSearchCustField;
        
        private decimal kasreRialField;
        
        private decimal addHazineField;
        
        private bool kasrRialAutoField;
        
        private bool addHazineAutoField;
        
        private bool tasviyeField;
        
        private int tasviyeDayField;
        
        private int tasviyeYadavariField;
        
        private int sellTypeField;
        
        private bool res_EnableField;
        
        private string res_String1TitleField;
        
        private string res_String2TitleField;
        
        private string res_String3TitleField;
        
        private bool res_TajmiField;
        
        private int pRDWidthField;
        
        private int receptionDefField;
        
        private bool backSell2SellField;
        
        private bool lotteryEnableField;
        
        private decimal lotteryPriceField;
        
        private decimal lotteryRewardField;
        
        private bool lotteryRoundField;
        
        private bool sayerVisibleField;
        
        private bool bazaryabVisibleField;
        
        private bool discountVisibleField;
        
        private bool picMojodiField;
        
        private bool bazaryab2VisibleField;
        
        private bool maliatVisibleField;
        
        private bool serviceField;
        
        private bool productField;
        
        private double percentField;
        
        public ReturnedState Sell_LowerThanBahayeTamamShodeh {
            get {
                return this.sell_LowerThanBahayeTamamShodehField;
            }
            set {
                this.sell_LowerThanBahayeTamamShodehField = value;
            }
        }
        
        public bool ShowBuyHazine {
            get {
                return this.showBuyHazineField;
            }
            set {
                this.showBuyHazineField = value;
            }
        }
        
        public bool DefSell_Resturan {
            get {
                return this.defSell_ResturanField;
            }
            set {
                this.defSell_ResturanField = value;
            }
        }
        
        public bool Sell_Resturan_ReceptionNaghdForm {
            get {
                return this.sell_Resturan_ReceptionNaghdFormField;
            }
            set {
                this.sell_Resturan_ReceptionNaghdFormField = value;
            }
        }
        
        public bool Sell_Resturan_ShowMaliatCol {
            get {
                return this.sell_Resturan_ShowMaliatColField;
            }
            set {
                this.sell_Resturan_ShowMaliatColField = value;
            }
        }
        
        public bool Show_BazaryabForm {
            get {
                return this.show_BazaryabFormField;
            }
            set {
                this.show_BazaryabFormField = value;
            }
        }
        
        public bool Enable_BazaryabZarib {
            get {
                return this.enable_BazaryabZaribField;
            }
            set {
                this.enable_BazaryabZaribField = value;
            }
        }
        
        public bool NewFactorAfterSave {
            get {
                return this.newFactorAfterSaveField;
            }
            set {
                this.newFactorAfterSaveField = value;
            }
        }
        
        public bool PRDJozee {
            get {
                return this.pRDJozeeField;
            }
            set {
                this.pRDJozeeField = value;
            }
        }
        
        public bool ViewBankNumber {
            get {
                return this.viewBankNumberField;
            }
            set {
                this.viewBankNumberField = value;
            }
        }
        
        public ReturnedState Sell_LowerThanBahayeTamamShodeh_Med {
            get {
                return this.sell_LowerThanBahayeTamamShodeh_MedField;
            }
            set {
                this.sell_LowerThanBahayeTamamShodeh_MedField = value;
            }
        }
        
        public ReturnedState PrdTekrari {
            get {
                return this.prdTekrariField;
            }
            set {
                this.prdTekrariField = value;
            }
        }
        
        public bool NewSerial {
            get {
                return this.newSerialField;
            }
            set {
                this.newSerialField = value;
            }
        }
        
        public bool ShowTasviyeForm {
            get {
                return this.showTasviyeFormField;
            }
            set {
                this.showTasviyeFormField = value;
            }
        }
        
        public bool FactorFotroshgahiShowKala {
            get {
                return this.factorFotroshgahiShowKalaField;
            }
            set {
                this.factorFotroshgahiShowKalaField = value;
            }
        }
        
        public bool FactorFotroshgahiSearchCust {
            get {
                return this.factorFotroshgahiSearchCustField;
            }
            set {
                this.factorFotroshgahiSearchCustField = value;
            }
        }
        
        public decimal KasreRial {
            get {
                return this.kasreRialField;
            }
            set {
                this.kasreRialField = value;
            }
        }
        
        public decimal AddHazine {
            get {
                return this.addHazineField;
            }
            set {
                this.addHazineField = value;
            }
        }
        
        public bool KasrRialAuto {
            get {
                return this.kasrRialAutoField;
            }
            set {
                this.kasrRialAutoField = value;
            }
        }
        
        public bool AddHazineAuto {
            get {
                return this.addHazineAutoField;
            }
            set {
                this.addHazineAutoField = value;
            }
        }
        
        public bool Tasviye {
            get {
                return this.tasviyeField;
            }
            set {
                this.tasviyeField = value;
            }
        }
        
        public int TasviyeDay {
            get {
                return this.tasviyeDayField;
            }
            set {
                this.tasviyeDayField = value;
            }
        }
        
        public int TasviyeYadavari {
            get {
                return this.tasviyeYadavariField;
            }
            set {
                this.tasviyeYadavariField = value;
            }
        }
        
        public int SellType {
            get {
                return this.sellTypeField;
            }
            set {
                this.sellTypeField = value;
            }
        }
        
        public bool Res_Enable {
            get {
                return this.res_EnableField;
            }
            set {
                this.res_EnableField = value;
            }
        }
        
        public string Res_String1Title {
            get {
                return this.res_String1TitleField;
            }
            set {
                this.res_String1TitleField = value;
            }
        }
        
        public string Res_String2Title {
            get {
                return this.res_String2TitleField;
            }
            set {
                this.res_String2TitleField = value;
            }
        }
        
        public string Res_String3Title {
            get {
                return this.res_String3TitleField;
            }
            set {
                this.res_String3TitleField = value;
            }
        }
        
        public bool Res_Tajmi {
            get {
                return this.res_TajmiField;
            }
            set {
                this.res_TajmiField = value;
            }
        }
        
        public int PRDWidth {
            get {
                return this.pRDWidthField;
            }
            set {
                this.pRDWidthField = value;
            }
        }
        
        public int ReceptionDef {
            get {
                return this.receptionDefField;
            }
            set {
                this.receptionDefField = value;
            }
        }
        
        public bool BackSell2Sell {
            get {
                return this.backSell2SellField;
            }
            set {
                this.backSell2SellField = value;
            }
        }
        
        public bool LotteryEnable {
            get {
                return this.lotteryEnableField;
            }
            set {
                this.lotteryEnableField = value;
            }
        }
        
        public decimal LotteryPrice {
            get {
                return this.lotteryPriceField;
            }
            set {
                this.lotteryPriceField = value;
            }
        }
        
        public decimal LotteryReward {
            get {
                return this.lotteryRewardField;
            }
            set {
                this.lotteryRewardField = value;
            }
        }
        
        public bool LotteryRound {
            get {
                return this.lotteryRoundField;
            }
            set {
                this.lotteryRoundField = value;
            }
        }
        
        public bool SayerVisible {
            get {
                return this.sayerVisibleField;
            }
            set {
                this.sayerVisibleField = value;
            }
        }
        
        public bool BazaryabVisible {
            get {
                return this.bazaryabVisibleField;
            }
            set {
                this.bazaryabVisibleField = value;
            }
        }
        
        public bool DiscountVisible {
            get {
                return this.discountVisibleField;
            }
            set {
                this.discountVisibleField = value;
            }
        }
        
        public bool PicMojodi {
            get {
                return this.picMojodiField;
            }
            set {
                this.picMojodiField = value;
            }
        }
        
        public bool Bazaryab2Visible {
            get {
                return this.bazaryab2VisibleField;
            }
            set {
                this.bazaryab2VisibleField = value;
            }
        }
        
        public bool MaliatVisible {
            get {
                return this.maliatVisibleField;
            }
            set {
                this.maliatVisibleField = value;
            }
        }
        
        public bool Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        public bool Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        public double Percent {
            get {
                return this.percentField;
            }
            set {
                this.percentField = value;
            }
        }
    }
}
