namespace ZendaDor.galtemex.MellaToserial
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class BackBuyCodingSettings
    {

        private int credit_Moein_ProductField;

        private int credit_Tafsil_ProductField;

        private int debit_Moein_DiscountField;

        private int debit_Tafsil_DiscountField;

        private int credit_Moein_KerayeField;

        private int credit_Tafsil_KerayeField;

        private int credit_Moein_TaxField;

        private int credit_Tafsil_TaxField;

        private float percent_TaxField;

        private int credit_Moein_AvarezField;

        private int credit_Tafsil_AvarezField;

        private float percent_AvarezField;

        private System.Guid credit_MoeinGuid_ProductField;

        private System.Guid credit_TafsilGuid_ProductField;

        private System.Guid debit_MoeinGuid_DiscountField;

        private System.Guid debit_TafsilGuid_DiscountField;

        private System.Guid credit_MoeinGuid_KerayeField;

        private System.Guid credit_TafsilGuid_KerayeField;

        private System.Guid credit_MoeinGuid_TaxField;

        private System.Guid credit_TafsilGuid_TaxField;

        private System.Guid credit_MoeinGuid_AvarezField;

        private System.Guid credit_TafsilGuid_AvarezField;

        public int Credit_Moein_Product
        {
            get
            {
                return this.credit_Moein_ProductField;
            }
            set
            {
                this.credit_Moein_ProductField = value;
            }
        }

        public int Credit_Tafsil_Product
        {
            get
            {
                return this.credit_Tafsil_ProductField;
            }
            set
            {
                this.credit_Tafsil_ProductField = value;
            }
        }

        public int Debit_Moein_Discount
        {
            get
            {
                return this.debit_Moein_DiscountField;
            }
            set
            {
                this.debit_Moein_DiscountField = value;
            }
        }

        public int Debit_Tafsil_Discount
        {
            get
            {
                return this.debit_Tafsil_DiscountField;
            }
            set
            {
                this.debit_Tafsil_DiscountField = value;
            }
        }

        public int Credit_Moein_Keraye
        {
            get
            {
                return this.credit_Moein_KerayeField;
            }
            set
            {
                this.credit_Moein_KerayeField = value;
            }
        }

        public int Credit_Tafsil_Keraye
        {
            get
            {
                return this.credit_Tafsil_KerayeField;
            }
            set
            {
                this.credit_Tafsil_KerayeField = value;
            }
        }

        public int Credit_Moein_Tax
        {
            get
            {
                return this.credit_Moein_TaxField;
            }
            set
            {
                this.credit_Moein_TaxField = value;
            }
        }

        public int Credit_Tafsil_Tax
        {
            get
            {
                return this.credit_Tafsil_TaxField;
            }
            set
            {
                this.credit_Tafsil_TaxField = value;
            }
        }

        public float Percent_Tax
        {
            get
            {
                return this.percent_TaxField;
            }
            set
            {
                this.percent_TaxField = value;
            }
        }

        public int Credit_Moein_Avarez
        {
            get
            {
                return this.credit_Moein_AvarezField;
            }
            set
            {
                this.credit_Moein_AvarezField = value;
            }
        }

        public int Credit_Tafsil_Avarez
        {
            get
            {
                return this.credit_Tafsil_AvarezField;
            }
            set
            {
                this.credit_Tafsil_AvarezField = value;
            }
        }

        public float Percent_Avarez
        {
            get
            {
                return this.percent_AvarezField;
            }
            set
            {
                this.percent_AvarezField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Product
        {
            get
            {
                return this.credit_MoeinGuid_ProductField;
            }
            set
            {
                this.credit_MoeinGuid_ProductField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Product
        {
            get
            {
                return this.credit_TafsilGuid_ProductField;
            }
            set
            {
                this.credit_TafsilGuid_ProductField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Discount
        {
            get
            {
                return this.debit_MoeinGuid_DiscountField;
            }
            set
            {
                this.debit_MoeinGuid_DiscountField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Discount
        {
            get
            {
                return this.debit_TafsilGuid_DiscountField;
            }
            set
            {
                this.debit_TafsilGuid_DiscountField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Keraye
        {
            get
            {
                return this.credit_MoeinGuid_KerayeField;
            }
            set
            {
                this.credit_MoeinGuid_KerayeField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Keraye
        {
            get
            {
                return this.credit_TafsilGuid_KerayeField;
            }
            set
            {
                this.credit_TafsilGuid_KerayeField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Tax
        {
            get
            {
                return this.credit_MoeinGuid_TaxField;
            }
            set
            {
                this.credit_MoeinGuid_TaxField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Tax
        {
            get
            {
                return this.credit_TafsilGuid_TaxField;
            }
            set
            {
                this.credit_TafsilGuid_TaxField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Avarez
        {
            get
            {
                return this.credit_MoeinGuid_AvarezField;
            }
            set
            {
                this.credit_MoeinGuid_AvarezField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Avarez
        {
            get
            {
                return this.credit_TafsilGuid_AvarezField;
            }
            set
            {
                this.credit_TafsilGuid_AvarezField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class BackSellCodingSettings
    {

        private int debit_Moein_ProductField;

        private int debit_Tafsil_ProductField;

        private int credit_Moein_DiscountField;

        private int credit_Tafsil_DiscountField;

        private int debit_Moein_TaxField;

        private int debit_Tafsil_TaxField;

        private float percent_TaxField;

        private int debit_Moein_AvarezField;

        private int debit_Tafsil_AvarezField;

        private float percent_AvarezField;

        private System.Guid debit_MoeinGuid_ProductField;

        private System.Guid debit_TafsilGuid_ProductField;

        private System.Guid credit_MoeinGuid_DiscountField;

        private System.Guid credit_TafsilGuid_DiscountField;

        private System.Guid debit_MoeinGuid_TaxField;

        private System.Guid debit_TafsilGuid_TaxField;

        private System.Guid debit_MoeinGuid_AvarezField;

        private System.Guid debit_TafsilGuid_AvarezField;

        public int Debit_Moein_Product
        {
            get
            {
                return this.debit_Moein_ProductField;
            }
            set
            {
                this.debit_Moein_ProductField = value;
            }
        }

        public int Debit_Tafsil_Product
        {
            get
            {
                return this.debit_Tafsil_ProductField;
            }
            set
            {
                this.debit_Tafsil_ProductField = value;
            }
        }

        public int Credit_Moein_Discount
        {
            get
            {
                return this.credit_Moein_DiscountField;
            }
            set
            {
                this.credit_Moein_DiscountField = value;
            }
        }

        public int Credit_Tafsil_Discount
        {
            get
            {
                return this.credit_Tafsil_DiscountField;
            }
            set
            {
                this.credit_Tafsil_DiscountField = value;
            }
        }

        public int Debit_Moein_Tax
        {
            get
            {
                return this.debit_Moein_TaxField;
            }
            set
            {
                this.debit_Moein_TaxField = value;
            }
        }

        public int Debit_Tafsil_Tax
        {
            get
            {
                return this.debit_Tafsil_TaxField;
            }
            set
            {
                this.debit_Tafsil_TaxField = value;
            }
        }

        public float Percent_Tax
        {
            get
            {
                return this.percent_TaxField;
            }
            set
            {
                this.percent_TaxField = value;
            }
        }

        public int Debit_Moein_Avarez
        {
            get
            {
                return this.debit_Moein_AvarezField;
            }
            set
            {
                this.debit_Moein_AvarezField = value;
            }
        }

        public int Debit_Tafsil_Avarez
        {
            get
            {
                return this.debit_Tafsil_AvarezField;
            }
            set
            {
                this.debit_Tafsil_AvarezField = value;
            }
        }

        public float Percent_Avarez
        {
            get
            {
                return this.percent_AvarezField;
            }
            set
            {
                this.percent_AvarezField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Product
        {
            get
            {
                return this.debit_MoeinGuid_ProductField;
            }
            set
            {
                this.debit_MoeinGuid_ProductField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Product
        {
            get
            {
                return this.debit_TafsilGuid_ProductField;
            }
            set
            {
                this.debit_TafsilGuid_ProductField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Discount
        {
            get
            {
                return this.credit_MoeinGuid_DiscountField;
            }
            set
            {
                this.credit_MoeinGuid_DiscountField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Discount
        {
            get
            {
                return this.credit_TafsilGuid_DiscountField;
            }
            set
            {
                this.credit_TafsilGuid_DiscountField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Tax
        {
            get
            {
                return this.debit_MoeinGuid_TaxField;
            }
            set
            {
                this.debit_MoeinGuid_TaxField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Tax
        {
            get
            {
                return this.debit_TafsilGuid_TaxField;
            }
            set
            {
                this.debit_TafsilGuid_TaxField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Avarez
        {
            get
            {
                return this.debit_MoeinGuid_AvarezField;
            }
            set
            {
                this.debit_MoeinGuid_AvarezField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Avarez
        {
            get
            {
                return this.debit_TafsilGuid_AvarezField;
            }
            set
            {
                this.debit_TafsilGuid_AvarezField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class BuyCodingSettings
    {

        private int debit_Moein_ProductField;

        private int debit_Tafsil_ProductField;

        private int credit_Moein_DiscountField;

        private int credit_Tafsil_DiscountField;

        private int debit_Moein_KerayeField;

        private int debit_Tafsil_KerayeField;

        private int debit_Moein_TaxField;

        private int debit_Tafsil_TaxField;

        private int debit_Moein_AvarezField;

        private int debit_Tafsil_AvarezField;

        private float percent_TaxField;

        private float percent_AvarezField;

        private System.Guid debit_MoeinGuid_ProductField;

        private System.Guid debit_TafsilGuid_ProductField;

        private System.Guid credit_MoeinGuid_DiscountField;

        private System.Guid credit_TafsilGuid_DiscountField;

        private System.Guid debit_MoeinGuid_KerayeField;

        private System.Guid debit_TafsilGuid_KerayeField;

        private System.Guid debit_MoeinGuid_TaxField;

        private System.Guid debit_TafsilGuid_TaxField;

        private System.Guid debit_MoeinGuid_AvarezField;

        private System.Guid debit_TafsilGuid_AvarezField;

        public int Debit_Moein_Product
        {
            get
            {
                return this.debit_Moein_ProductField;
            }
            set
            {
                this.debit_Moein_ProductField = value;
            }
        }

        public int Debit_Tafsil_Product
        {
            get
            {
                return this.debit_Tafsil_ProductField;
            }
            set
            {
                this.debit_Tafsil_ProductField = value;
            }
        }

        public int Credit_Moein_Discount
        {
            get
            {
                return this.credit_Moein_DiscountField;
            }
            set
            {
                this.credit_Moein_DiscountField = value;
            }
        }

        public int Credit_Tafsil_Discount
        {
            get
            {
                return this.credit_Tafsil_DiscountField;
            }
            set
            {
                this.credit_Tafsil_DiscountField = value;
            }
        }

        public int Debit_Moein_Keraye
        {
            get
            {
                return this.debit_Moein_KerayeField;
            }
            set
            {
                this.debit_Moein_KerayeField = value;
            }
        }

        public int Debit_Tafsil_Keraye
        {
            get
            {
                return this.debit_Tafsil_KerayeField;
            }
            set
            {
                this.debit_Tafsil_KerayeField = value;
            }
        }

        public int Debit_Moein_Tax
        {
            get
            {
                return this.debit_Moein_TaxField;
            }
            set
            {
                this.debit_Moein_TaxField = value;
            }
        }

        public int Debit_Tafsil_Tax
        {
            get
            {
                return this.debit_Tafsil_TaxField;
            }
            set
            {
                this.debit_Tafsil_TaxField = value;
            }
        }

        public int Debit_Moein_Avarez
        {
            get
            {
                return this.debit_Moein_AvarezField;
            }
            set
            {
                this.debit_Moein_AvarezField = value;
            }
        }

        public int Debit_Tafsil_Avarez
        {
            get
            {
                return this.debit_Tafsil_AvarezField;
            }
            set
            {
                this.debit_Tafsil_AvarezField = value;
            }
        }

        public float Percent_Tax
        {
            get
            {
                return this.percent_TaxField;
            }
            set
            {
                this.percent_TaxField = value;
            }
        }

        public float Percent_Avarez
        {
            get
            {
                return this.percent_AvarezField;
            }
            set
            {
                this.percent_AvarezField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Product
        {
            get
            {
                return this.debit_MoeinGuid_ProductField;
            }
            set
            {
                this.debit_MoeinGuid_ProductField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Product
        {
            get
            {
                return this.debit_TafsilGuid_ProductField;
            }
            set
            {
                this.debit_TafsilGuid_ProductField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Discount
        {
            get
            {
                return this.credit_MoeinGuid_DiscountField;
            }
            set
            {
                this.credit_MoeinGuid_DiscountField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Discount
        {
            get
            {
                return this.credit_TafsilGuid_DiscountField;
            }
            set
            {
                this.credit_TafsilGuid_DiscountField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Keraye
        {
            get
            {
                return this.debit_MoeinGuid_KerayeField;
            }
            set
            {
                this.debit_MoeinGuid_KerayeField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Keraye
        {
            get
            {
                return this.debit_TafsilGuid_KerayeField;
            }
            set
            {
                this.debit_TafsilGuid_KerayeField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Tax
        {
            get
            {
                return this.debit_MoeinGuid_TaxField;
            }
            set
            {
                this.debit_MoeinGuid_TaxField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Tax
        {
            get
            {
                return this.debit_TafsilGuid_TaxField;
            }
            set
            {
                this.debit_TafsilGuid_TaxField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Avarez
        {
            get
            {
                return this.debit_MoeinGuid_AvarezField;
            }
            set
            {
                this.debit_MoeinGuid_AvarezField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Avarez
        {
            get
            {
                return this.debit_TafsilGuid_AvarezField;
            }
            set
            {
                this.debit_TafsilGuid_AvarezField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class SellCodingSettings
    {

        private int credit_Moein_ProductField;

        private int credit_Tafsil_ProductField;

        private int debit_Moein_DiscountField;

        private int debit_Tafsil_DiscountField;

        private int credit_Moein_TaxField;

        private int credit_Tafsil_TaxField;

        private float percent_TaxField;

        private int credit_Moein_AvarezField;

        private int credit_Tafsil_AvarezField;

        private float percent_AvarezField;

        private System.Guid credit_MoeinGuid_ProductField;

        private System.Guid credit_TafsilGuid_ProductField;

        private System.Guid debit_MoeinGuid_DiscountField;

        private System.Guid debit_TafsilGuid_DiscountField;

        private System.Guid credit_MoeinGuid_TaxField;

        private System.Guid credit_TafsilGuid_TaxField;

        private System.Guid credit_MoeinGuid_AvarezField;

        private System.Guid credit_TafsilGuid_AvarezField;

        public int Credit_Moein_Product
        {
            get
            {
                return this.credit_Moein_ProductField;
            }
            set
            {
                this.credit_Moein_ProductField = value;
            }
        }

        public int Credit_Tafsil_Product
        {
            get
            {
                return this.credit_Tafsil_ProductField;
            }
            set
            {
                this.credit_Tafsil_ProductField = value;
            }
        }

        public int Debit_Moein_Discount
        {
            get
            {
                return this.debit_Moein_DiscountField;
            }
            set
            {
                this.debit_Moein_DiscountField = value;
            }
        }

        public int Debit_Tafsil_Discount
        {
            get
            {
                return this.debit_Tafsil_DiscountField;
            }
            set
            {
                this.debit_Tafsil_DiscountField = value;
            }
        }

        public int Credit_Moein_Tax
        {
            get
            {
                return this.credit_Moein_TaxField;
            }
            set
            {
                this.credit_Moein_TaxField = value;
            }
        }

        public int Credit_Tafsil_Tax
        {
            get
            {
                return this.credit_Tafsil_TaxField;
            }
            set
            {
                this.credit_Tafsil_TaxField = value;
            }
        }

        public float Percent_Tax
        {
            get
            {
                return this.percent_TaxField;
            }
            set
            {
                this.percent_TaxField = value;
            }
        }

        public int Credit_Moein_Avarez
        {
            get
            {
                return this.credit_Moein_AvarezField;
            }
            set
            {
                this.credit_Moein_AvarezField = value;
            }
        }

        public int Credit_Tafsil_Avarez
        {
            get
            {
                return this.credit_Tafsil_AvarezField;
            }
            set
            {
                this.credit_Tafsil_AvarezField = value;
            }
        }

        public float Percent_Avarez
        {
            get
            {
                return this.percent_AvarezField;
            }
            set
            {
                this.percent_AvarezField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Product
        {
            get
            {
                return this.credit_MoeinGuid_ProductField;
            }
            set
            {
                this.credit_MoeinGuid_ProductField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Product
        {
            get
            {
                return this.credit_TafsilGuid_ProductField;
            }
            set
            {
                this.credit_TafsilGuid_ProductField = value;
            }
        }

        public System.Guid Debit_MoeinGuid_Discount
        {
            get
            {
                return this.debit_MoeinGuid_DiscountField;
            }
            set
            {
                this.debit_MoeinGuid_DiscountField = value;
            }
        }

        public System.Guid Debit_TafsilGuid_Discount
        {
            get
            {
                return this.debit_TafsilGuid_DiscountField;
            }
            set
            {
                this.debit_TafsilGuid_DiscountField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Tax
        {
            get
            {
                return this.credit_MoeinGuid_TaxField;
            }
            set
            {
                this.credit_MoeinGuid_TaxField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Tax
        {
            get
            {
                return this.credit_TafsilGuid_TaxField;
            }
            set
            {
                this.credit_TafsilGuid_TaxField = value;
            }
        }

        public System.Guid Credit_MoeinGuid_Avarez
        {
            get
            {
                return this.credit_MoeinGuid_AvarezField;
            }
            set
            {
                this.credit_MoeinGuid_AvarezField = value;
            }
        }

        public System.Guid Credit_TafsilGuid_Avarez
        {
            get
            {
                return this.credit_TafsilGuid_AvarezField;
            }
            set
            {
                this.credit_TafsilGuid_AvarezField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class AccCodeSetting
    {

        private SellCodingSettings sellCodingField;

        private BuyCodingSettings buyCodingField;

        private BackSellCodingSettings backSellCodingField;

        private BackBuyCodingSettings backBuyCodingField;

        private CheckMCodingSettings checkMCodingField;

        private CheckSHCodingSettings checkSHCodingField;

        public SellCodingSettings SellCoding
        {
            get
            {
                return this.sellCodingField;
            }
            set
            {
                this.sellCodingField = value;
            }
        }

        public BuyCodingSettings BuyCoding
        {
            get
            {
                return this.buyCodingField;
            }
            set
            {
                this.buyCodingField = value;
            }
        }

        public BackSellCodingSettings BackSellCoding
        {
            get
            {
                return this.backSellCodingField;
            }
            set
            {
                this.backSellCodingField = value;
            }
        }

        public BackBuyCodingSettings BackBuyCoding
        {
            get
            {
                return this.backBuyCodingField;
            }
            set
            {
                this.backBuyCodingField = value;
            }
        }

        public CheckMCodingSettings CheckMCoding
        {
            get
            {
                return this.checkMCodingField;
            }
            set
            {
                this.checkMCodingField = value;
            }
        }

        public CheckSHCodingSettings CheckSHCoding
        {
            get
            {
                return this.checkSHCodingField;
            }
            set
            {
                this.checkSHCodingField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class OtherSettings
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.updates.example/")]
    public class KardexSettings
    {

        private System.Guid kosoratDebitTafsilGuidField;

        private System.Guid kosoratCreditTafsilGuidField;

        private System.Guid ezafatDebitTafsilGuidField;

        private System.Guid ezafatCreditTafsilGuidField;

        private System.Guid kosoratDebitMoeinGuidField;

        private System.Guid kosoratCreditMoeinGuidField;

        private System.Guid ezafatDebitMoeinGuidField;

        private System.Guid ezafatCreditMoeinGuidField;

        public System.Guid KosoratDebitTafsilGuid
        {
            get
            {
                return this.kosoratDebitTafsilGuidField;
            }
            set
            {
                this.kosoratDebitTafsilGuidField = value;
            }
        }

        public System.Guid KosoratCreditTafsilGuid
        {
            get
            {
                return this.kosoratCreditTafsilGuidField;
            }
            set
            {
                this.kosoratCreditTafsilGuidField = value;
            }
        }

        public System.Guid EzafatDebitTafsilGuid
        {
            get
            {
                return this.ezafatDebitTafsilGuidField;
            }
            set
            {
                this.ezafatDebitTafsilGuidField = value;
            }
        }

        public System.Guid EzafatCreditTafsilGuid
        {
            get
            {
                return this.ezafatCreditTafsilGuidField;
            }
            set
            {
                this.ezafatCreditTafsilGuidField = value;
            }
        }

        public System.Guid KosoratDebitMoeinGuid
        {
            get
            {
                return this.kosoratDebitMoeinGuidField;
            }
            set
            {
                this.kosoratDebitMoeinGuidField = value;
            }
        }

        public System.Guid KosoratCreditMoeinGuid
        {
            get
            {
                return this.kosoratCreditMoeinGuidField;
            }
            set
            {
                this.kosoratCreditMoeinGuidField = value;
            }
        }

        public System.Guid EzafatDebitMoeinGuid
        {
            get
            {
                return this.ezafatDebitMoeinGuidField;
            }
            set
            {
                this.ezafatDebitMoeinGuidField = value;
            }
        }

        public System.Guid EzafatCreditMoeinGuid
        {
            get
            {
                return this.ezafatCreditMoeinGuidField;
            }
            set
            {
                this.ezafatCreditMoeinGuidField = value;
            }
        }

    }
}
