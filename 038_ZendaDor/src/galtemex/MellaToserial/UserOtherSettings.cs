namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class UserOtherSettings {

        private double bahreField;

        private bool pardakhtDisplayDateField;

        private bool pardakhtDisplayDescriptionField;

        private bool pardakhtDisplayHesabField;

        private bool pardakhtDisplayNumberField;

        private bool pardakhtDisplayPriceField;

        private bool pardakhtDisplayUserField;

        private bool receptionDisplayDateField;

        private bool receptionDisplayDescriptionField;

        private bool receptionDisplayHesabField;

        private bool receptionDisplayNumberField;

        private bool receptionDisplayPriceField;

        private bool receptionDisplayUserField;

        private int receptionBesHTreeIDField;

        private System.Guid receptionBesHTreeGuidField;

        private bool receptionDisplayHesabGroupField;

        private bool receptionDisplaySourceField;

        private double vamZaribField;

        private bool sanadDisplayDateField;

        private bool sanadDisplayDescriptionField;

        private bool sanadDisplayNumberField;

        private bool sanadDisplayPriceField;

        private bool sanadDisplayUserField;

        private bool showCalendarField;

        private bool analogClockField;

        private bool showUserField;

        private bool mAliYearTitleField;

        private bool showStatuseBarField;

        private string backGroungImageField;

        private bool fastAccessKeysField;

        public double Bahre {
            get {
                return this.bahreField;
            }
            set {
                this.bahreField = value;
            }
        }

        public bool PardakhtDisplayDate {
            get {
                return this.pardakhtDisplayDateField;
            }
            set {
                this.pardakhtDisplayDateField = value;
            }
        }

        public bool PardakhtDisplayDescription {
            get {
                return this.pardakhtDisplayDescriptionField;
            }
            set {
                this.pardakhtDisplayDescriptionField = value;
            }
        }

        public bool PardakhtDisplayHesab {
            get {
                return this.pardakhtDisplayHesabField;
            }
            set {
                this.pardakhtDisplayHesabField = value;
            }
        }

        public bool PardakhtDisplayNumber {
            get {
                return this.pardakhtDisplayNumberField;
            }
            set {
                this.pardakhtDisplayNumberField = value;
            }
        }

        public bool PardakhtDisplayPrice {
            get {
                return this.pardakhtDisplayPriceField;
            }
            set {
                this.pardakhtDisplayPriceField = value;
            }
        }

        public bool PardakhtDisplayUser {
            get {
                return this.pardakhtDisplayUserField;
            }
            set {
                this.pardakhtDisplayUserField = value;
            }
        }

        public bool ReceptionDisplayDate {
            get {
                return this.receptionDisplayDateField;
            }
            set {
                this.receptionDisplayDateField = value;
            }
        }

        public bool ReceptionDisplayDescription {
            get {
                return this.receptionDisplayDescriptionField;
            }
            set {
                this.receptionDisplayDescriptionField = value;
            }
        }

        public bool ReceptionDisplayHesab {
            get {
                return this.receptionDisplayHesabField;
            }
            set {
                this.receptionDisplayHesabField = value;
            }
        }

        public bool ReceptionDisplayNumber {
            get {
                return this.receptionDisplayNumberField;
            }
            set {
                this.receptionDisplayNumberField = value;
            }
        }

        public bool ReceptionDisplayPrice {
            get {
                return this.receptionDisplayPriceField;
            }
            set {
                this.receptionDisplayPriceField = value;
            }
        }

        public bool ReceptionDisplayUser {
            get {
                return this.receptionDisplayUserField;
            }
            set {
                this.receptionDisplayUserField = value;
            }
        }

        public int ReceptionBesHTreeID {
            get {
                return this.receptionBesHTreeIDField;
            }
            set {
                this.receptionBesHTreeIDField = value;
            }
        }

        public System.Guid ReceptionBesHTreeGuid {
            get {
                return this.receptionBesHTreeGuidField;
            }
            set {
                this.receptionBesHTreeGuidField = value;
            }
        }

        public bool ReceptionDisplayHesabGroup {
            get {
                return this.receptionDisplayHesabGroupField;
            }
            set {
                this.receptionDisplayHesabGroupField = value;
            }
        }

        public bool ReceptionDisplaySource {
            get {
                return this.receptionDisplaySourceField;
            }
            set {
                this.receptionDisplaySourceField = value;
            }
        }

        public double VamZarib {
            get {
                return this.vamZaribField;
            }
            set {
                this.vamZaribField = value;
            }
        }

        public bool SanadDisplayDate {
            get {
                return this.sanadDisplayDateField;
            }
            set {
                this.sanadDisplayDateField = value;
            }
        }

        public bool SanadDisplayDescription {
            get {
                return this.sanadDisplayDescriptionField;
            }
            set {
                this.sanadDisplayDescriptionField = value;
            }
        }

        public bool SanadDisplayNumber {
            get {
                return this.sanadDisplayNumberField;
            }
            set {
                this.sanadDisplayNumberField = value;
            }
        }

        public bool SanadDisplayPrice {
            get {
                return this.sanadDisplayPriceField;
            }
            set {
                this.sanadDisplayPriceField = value;
            }
        }

        public bool SanadDisplayUser {
            get {
                return this.sanadDisplayUserField;
            }
            set {
                this.sanadDisplayUserField = value;
            }
        }

        public bool ShowCalendar {
            get {
                return this.showCalendarField;
            }
            set {
                this.showCalendarField = value;
            }
        }

        public bool AnalogClock {
            get {
                return this.analogClockField;
            }
            set {
                this.analogClockField = value;
            }
        }

        public bool ShowUser {
            get {
                return this.showUserField;
            }
            set {
                this.showUserField = value;
            }
        }

        public bool MAliYearTitle {
            get {
                return this.mAliYearTitleField;
            }
            set {
                this.mAliYearTitleField = value;
            }
        }

        public bool ShowStatuseBar {
            get {
                return this.showStatuseBarField;
            }
            set {
                this.showStatuseBarField = value;
            }
        }

        public string BackGroungImage {
            get {
                return this.backGroungImageField;
            }
            set {
                this.backGroungImageField = value;
            }
        }

        public bool FastAccessKeys {
            get {
                return this.fastAccessKeysField;
            }
            set {
                this.fastAccessKeysField = value;
            }
        }
    }
}
