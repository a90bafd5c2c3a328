#pragma warning disable 1591

namespace AccountingUi {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DsAccounting")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class DsAccounting : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class sp_Products_DiscountDataTable : global::System.Data.TypedTableBase<sp_Products_DiscountRow> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public sp_Products_DiscountRow Addsp_Products_DiscountRow(System.Guid Guid, string Code, string name, System.Guid GuidVahed, string VahedName, string description, System.Guid GuidGroup, decimal KardexPrice, decimal Sell1, decimal Sell2, decimal Sell3, decimal Sell4, decimal Sell5, decimal Sell6, decimal Sell7, decimal Sell8, double BPercent1, double DiscountPercent, double Discount_Price, double Sell1Percent_Kardex, double Sell2Percent_Kardex, double Sell3Percent_Kardex, double Sell4Percent_Kardex, double Sell5Percent_Kardex, double Sell6Percent_Kardex, double Sell7Percent_Kardex, double Sell8Percent_Kardex, double Sell1Percent, double Sell2Percent, double Sell3Percent, double Sell4Percent, double Sell5Percent, double Sell6Percent, double Sell7Percent, double Sell8Percent, decimal SoodSell1, decimal SoodSell2, decimal SoodSell3, decimal SoodSell4, decimal SoodSell5, decimal SoodSell6, decimal SoodSell7, decimal SoodSell8, double Sell1QT, double Sell2QT, double Sell3QT, double Sell4QT, double Sell5QT, double Sell6QT, double Sell7QT, double Sell8QT, double Sell1Percent_Saved, double Sell2Percent_Saved, double Sell3Percent_Saved, double Sell4Percent_Saved, double Sell5Percent_Saved, double Sell6Percent_Saved, double Sell7Percent_Saved, double Sell8Percent_Saved, decimal Sell1Kasr, decimal Sell2Kasr, decimal Sell3Kasr, decimal Sell4Kasr, decimal Sell5Kasr, decimal Sell6Kasr, decimal Sell7Kasr, decimal Sell8Kasr, double BPercent2, double BPercent3, double BPercent4) {
                sp_Products_DiscountRow rowsp_Products_DiscountRow = ((sp_Products_DiscountRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Guid,
                        Code,
                        name,
                        GuidVahed,
                        VahedName,
                        description,
                        GuidGroup,
                        KardexPrice,
                        Sell1,
                        Sell2,
                        Sell3,
                        Sell4,
                        Sell5,
                        Sell6,
                        Sell7,
                        Sell8,
                        BPercent1,
                        DiscountPercent,
                        Discount_Price,
                        Sell1Percent_Kardex,
                        Sell2Percent_Kardex,
                        Sell3Percent_Kardex,
                        Sell4Percent_Kardex,
                        Sell5Percent_Kardex,
                        Sell6Percent_Kardex,
                        Sell7Percent_Kardex,
                        Sell8Percent_Kardex,
                        Sell1Percent,
                        Sell2Percent,
                        Sell3Percent,
                        Sell4Percent,
                        Sell5Percent,
                        Sell6Percent,
                        Sell7Percent,
                        Sell8Percent,
                        SoodSell1,
                        SoodSell2,
                        SoodSell3,
                        SoodSell4,
                        SoodSell5,
                        SoodSell6,
                        SoodSell7,
                        SoodSell8,
                        Sell1QT,
                        Sell2QT,
                        Sell3QT,
                        Sell4QT,
                        Sell5QT,
                        Sell6QT,
                        Sell7QT,
                        Sell8QT,
                        Sell1Percent_Saved,
                        Sell2Percent_Saved,
                        Sell3Percent_Saved,
                        Sell4Percent_Saved,
                        Sell5Percent_Saved,
                        Sell6Percent_Saved,
                        Sell7Percent_Saved,
                        Sell8Percent_Saved,
                        Sell1Kasr,
                        Sell2Kasr,
                        Sell3Kasr,
                        Sell4Kasr,
                        Sell5Kasr,
                        Sell6Kasr,
                        Sell7Kasr,
                        Sell8Kasr,
                        BPercent2,
                        BPercent3,
                        BPercent4};
                rowsp_Products_DiscountRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowsp_Products_DiscountRow);
                return rowsp_Products_DiscountRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public sp_Products_DiscountRow FindByGuid(System.Guid Guid) {
                return ((sp_Products_DiscountRow)(this.Rows.Find(new object[] {
                            Guid})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                sp_Products_DiscountDataTable cln = ((sp_Products_DiscountDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new sp_Products_DiscountDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnGuid = base.Columns["Guid"];
                this.columnCode = base.Columns["Code"];
                this.columnname = base.Columns["name"];
                this.columnGuidVahed = base.Columns["GuidVahed"];
                this.columnVahedName = base.Columns["VahedName"];
                this.columndescription = base.Columns["description"];
                this.columnGuidGroup = base.Columns["GuidGroup"];
                this.columnKardexPrice = base.Columns["KardexPrice"];
                this.columnSell1 = base.Columns["Sell1"];
                this.columnSell2 = base.Columns["Sell2"];
                this.columnSell3 = base.Columns["Sell3"];
                this.columnSell4 = base.Columns["Sell4"];
                this.columnSell5 = base.Columns["Sell5"];
                this.columnSell6 = base.Columns["Sell6"];
                this.columnSell7 = base.Columns["Sell7"];
                this.columnSell8 = base.Columns["Sell8"];
                this.columnBPercent1 = base.Columns["BPercent1"];
                this.columnDiscountPercent = base.Columns["DiscountPercent"];
                this.columnDiscount_Price = base.Columns["Discount_Price"];
                this.columnSell1Percent_Kardex = base.Columns["Sell1Percent_Kardex"];
                this.columnSell2Percent_Kardex = base.Columns["Sell2Percent_Kardex"];
                this.columnSell3Percent_Kardex = base.Columns["Sell3Percent_Kardex"];
                this.columnSell4Percent_Kardex = base.Columns["Sell4Percent_Kardex"];
                this.columnSell5Percent_Kardex = base.Columns["Sell5Percent_Kardex"];
                this.columnSell6Percent_Kardex = base.Columns["Sell6Percent_Kardex"];
                this.columnSell7Percent_Kardex = base.Columns["Sell7Percent_Kardex"];
                this.columnSell8Percent_Kardex = base.Columns["Sell8Percent_Kardex"];
                this.columnSell1Percent = base.Columns["Sell1Percent"];
                this.columnSell2Percent = base.Columns["Sell2Percent"];
                this.columnSell3Percent = base.Columns["Sell3Percent"];
                this.columnSell4Percent = base.Columns["Sell4Percent"];
                this.columnSell5Percent = base.Columns["Sell5Percent"];
                this.columnSell6Percent = base.Columns["Sell6Percent"];
                this.columnSell7Percent = base.Columns["Sell7Percent"];
                this.columnSell8Percent = base.Columns["Sell8Percent"];
                this.columnSoodSell1 = base.Columns["SoodSell1"];
                this.columnSoodSell2 = base.Columns["SoodSell2"];
                this.columnSoodSell3 = base.Columns["SoodSell3"];
                this.columnSoodSell4 = base.Columns["SoodSell4"];
                this.columnSoodSell5 = base.Columns["SoodSell5"];
                this.columnSoodSell6 = base.Columns["SoodSell6"];
                this.columnSoodSell7 = base.Columns["SoodSell7"];
                this.columnSoodSell8 = base.Columns["SoodSell8"];
                this.columnSell1QT = base.Columns["Sell1QT"];
                this.columnSell2QT = base.Columns["Sell2QT"];
                this.columnSell3QT = base.Columns["Sell3QT"];
                this.columnSell4QT = base.Columns["Sell4QT"];
                this.columnSell5QT = base.Columns["Sell5QT"];
                this.columnSell6QT = base.Columns["Sell6QT"];
                this.columnSell7QT = base.Columns["Sell7QT"];
                this.columnSell8QT = base.Columns["Sell8QT"];
                this.columnSell1Percent_Saved = base.Columns["Sell1Percent_Saved"];
                this.columnSell2Percent_Saved = base.Columns["Sell2Percent_Saved"];
                this.columnSell3Percent_Saved = base.Columns["Sell3Percent_Saved"];
                this.columnSell4Percent_Saved = base.Columns["Sell4Percent_Saved"];
                this.columnSell5Percent_Saved = base.Columns["Sell5Percent_Saved"];
                this.columnSell6Percent_Saved = base.Columns["Sell6Percent_Saved"];
                this.columnSell7Percent_Saved = base.Columns["Sell7Percent_Saved"];
                this.columnSell8Percent_Saved = base.Columns["Sell8Percent_Saved"];
                this.columnSell1Kasr = base.Columns["Sell1Kasr"];
                this.columnSell2Kasr = base.Columns["Sell2Kasr"];
                this.columnSell3Kasr = base.Columns["Sell3Kasr"];
                this.columnSell4Kasr = base.Columns["Sell4Kasr"];
                this.columnSell5Kasr = base.Columns["Sell5Kasr"];
                this.columnSell6Kasr = base.Columns["Sell6Kasr"];
                this.columnSell7Kasr = base.Columns["Sell7Kasr"];
                this.columnSell8Kasr = base.Columns["Sell8Kasr"];
                this.columnBPercent2 = base.Columns["BPercent2"];
                this.columnBPercent3 = base.Columns["BPercent3"];
                this.columnBPercent4 = base.Columns["BPercent4"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnGuid = new global::System.Data.DataColumn("Guid", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGuid);
                this.columnCode = new global::System.Data.DataColumn("Code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCode);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columnGuidVahed = new global::System.Data.DataColumn("GuidVahed", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGuidVahed);
                this.columnVahedName = new global::System.Data.DataColumn("VahedName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVahedName);
                this.columndescription = new global::System.Data.DataColumn("description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndescription);
                this.columnGuidGroup = new global::System.Data.DataColumn("GuidGroup", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGuidGroup);
                this.columnKardexPrice = new global::System.Data.DataColumn("KardexPrice", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKardexPrice);
                this.columnSell1 = new global::System.Data.DataColumn("Sell1", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell1);
                this.columnSell2 = new global::System.Data.DataColumn("Sell2", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell2);
                this.columnSell3 = new global::System.Data.DataColumn("Sell3", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell3);
                this.columnSell4 = new global::System.Data.DataColumn("Sell4", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell4);
                this.columnSell5 = new global::System.Data.DataColumn("Sell5", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell5);
                this.columnSell6 = new global::System.Data.DataColumn("Sell6", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell6);
                this.columnSell7 = new global::System.Data.DataColumn("Sell7", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell7);
                this.columnSell8 = new global::System.Data.DataColumn("Sell8", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell8);
                this.columnBPercent1 = new global::System.Data.DataColumn("BPercent1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBPercent1);
                this.columnDiscountPercent = new global::System.Data.DataColumn("DiscountPercent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDiscountPercent);
                this.columnDiscount_Price = new global::System.Data.DataColumn("Discount_Price", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDiscount_Price);
                this.columnSell1Percent_Kardex = new global::System.Data.DataColumn("Sell1Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell1Percent_Kardex);
                this.columnSell2Percent_Kardex = new global::System.Data.DataColumn("Sell2Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell2Percent_Kardex);
                this.columnSell3Percent_Kardex = new global::System.Data.DataColumn("Sell3Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell3Percent_Kardex);
                this.columnSell4Percent_Kardex = new global::System.Data.DataColumn("Sell4Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell4Percent_Kardex);
                this.columnSell5Percent_Kardex = new global::System.Data.DataColumn("Sell5Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell5Percent_Kardex);
                this.columnSell6Percent_Kardex = new global::System.Data.DataColumn("Sell6Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell6Percent_Kardex);
                this.columnSell7Percent_Kardex = new global::System.Data.DataColumn("Sell7Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell7Percent_Kardex);
                this.columnSell8Percent_Kardex = new global::System.Data.DataColumn("Sell8Percent_Kardex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell8Percent_Kardex);
                this.columnSell1Percent = new global::System.Data.DataColumn("Sell1Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell1Percent);
                this.columnSell2Percent = new global::System.Data.DataColumn("Sell2Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell2Percent);
                this.columnSell3Percent = new global::System.Data.DataColumn("Sell3Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell3Percent);
                this.columnSell4Percent = new global::System.Data.DataColumn("Sell4Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell4Percent);
                this.columnSell5Percent = new global::System.Data.DataColumn("Sell5Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell5Percent);
                this.columnSell6Percent = new global::System.Data.DataColumn("Sell6Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell6Percent);
                this.columnSell7Percent = new global::System.Data.DataColumn("Sell7Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell7Percent);
                this.columnSell8Percent = new global::System.Data.DataColumn("Sell8Percent", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell8Percent);
                this.columnSoodSell1 = new global::System.Data.DataColumn("SoodSell1", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell1);
                this.columnSoodSell2 = new global::System.Data.DataColumn("SoodSell2", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell2);
                this.columnSoodSell3 = new global::System.Data.DataColumn("SoodSell3", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell3);
                this.columnSoodSell4 = new global::System.Data.DataColumn("SoodSell4", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell4);
                this.columnSoodSell5 = new global::System.Data.DataColumn("SoodSell5", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell5);
                this.columnSoodSell6 = new global::System.Data.DataColumn("SoodSell6", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell6);
                this.columnSoodSell7 = new global::System.Data.DataColumn("SoodSell7", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell7);
                this.columnSoodSell8 = new global::System.Data.DataColumn("SoodSell8", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoodSell8);
                this.columnSell1QT = new global::System.Data.DataColumn("Sell1QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell1QT);
                this.columnSell2QT = new global::System.Data.DataColumn("Sell2QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell2QT);
                this.columnSell3QT = new global::System.Data.DataColumn("Sell3QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell3QT);
                this.columnSell4QT = new global::System.Data.DataColumn("Sell4QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell4QT);
                this.columnSell5QT = new global::System.Data.DataColumn("Sell5QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell5QT);
                this.columnSell6QT = new global::System.Data.DataColumn("Sell6QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell6QT);
                this.columnSell7QT = new global::System.Data.DataColumn("Sell7QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell7QT);
                this.columnSell8QT = new global::System.Data.DataColumn("Sell8QT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell8QT);
                this.columnSell1Percent_Saved = new global::System.Data.DataColumn("Sell1Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell1Percent_Saved);
                this.columnSell2Percent_Saved = new global::System.Data.DataColumn("Sell2Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell2Percent_Saved);
                this.columnSell3Percent_Saved = new global::System.Data.DataColumn("Sell3Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell3Percent_Saved);
                this.columnSell4Percent_Saved = new global::System.Data.DataColumn("Sell4Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell4Percent_Saved);
                this.columnSell5Percent_Saved = new global::System.Data.DataColumn("Sell5Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell5Percent_Saved);
                this.columnSell6Percent_Saved = new global::System.Data.DataColumn("Sell6Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell6Percent_Saved);
                this.columnSell7Percent_Saved = new global::System.Data.DataColumn("Sell7Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell7Percent_Saved);
                this.columnSell8Percent_Saved = new global::System.Data.DataColumn("Sell8Percent_Saved", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell8Percent_Saved);
                this.columnSell1Kasr = new global::System.Data.DataColumn("Sell1Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell1Kasr);
                this.columnSell2Kasr = new global::System.Data.DataColumn("Sell2Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell2Kasr);
                this.columnSell3Kasr = new global::System.Data.DataColumn("Sell3Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell3Kasr);
                this.columnSell4Kasr = new global::System.Data.DataColumn("Sell4Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell4Kasr);
                this.columnSell5Kasr = new global::System.Data.DataColumn("Sell5Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell5Kasr);
                this.columnSell6Kasr = new global::System.Data.DataColumn("Sell6Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell6Kasr);
                this.columnSell7Kasr = new global::System.Data.DataColumn("Sell7Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell7Kasr);
                this.columnSell8Kasr = new global::System.Data.DataColumn("Sell8Kasr", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSell8Kasr);
                this.columnBPercent2 = new global::System.Data.DataColumn("BPercent2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBPercent2);
                this.columnBPercent3 = new global::System.Data.DataColumn("BPercent3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBPercent3);
                this.columnBPercent4 = new global::System.Data.DataColumn("BPercent4", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBPercent4);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGuid}, true));
                this.columnGuid.AllowDBNull = false;
                this.columnGuid.ReadOnly = true;
                this.columnGuid.Unique = true;
                this.columnCode.MaxLength = 50;
                this.columnname.AllowDBNull = false;
                this.columnname.MaxLength = 100;
                this.columnGuidVahed.AllowDBNull = false;
                this.columnVahedName.AllowDBNull = false;
                this.columnVahedName.MaxLength = 50;
                this.columndescription.MaxLength = 2147483647;
                this.columnGuidGroup.AllowDBNull = false;
                this.columnBPercent1.AllowDBNull = false;
                this.columnDiscountPercent.AllowDBNull = false;
                this.columnDiscount_Price.ReadOnly = true;
                this.columnSell1Percent_Kardex.ReadOnly = true;
                this.columnSell2Percent_Kardex.ReadOnly = true;
                this.columnSell3Percent_Kardex.ReadOnly = true;
                this.columnSell4Percent_Kardex.ReadOnly = true;
                this.columnSell5Percent_Kardex.ReadOnly = true;
                this.columnSell6Percent_Kardex.ReadOnly = true;
                this.columnSell7Percent_Kardex.ReadOnly = true;
                this.columnSell8Percent_Kardex.ReadOnly = true;
                this.columnSell1Percent.ReadOnly = true;
                this.columnSell2Percent.ReadOnly = true;
                this.columnSell3Percent.ReadOnly = true;
                this.columnSell4Percent.ReadOnly = true;
                this.columnSell5Percent.ReadOnly = true;
                this.columnSell6Percent.ReadOnly = true;
                this.columnSell7Percent.ReadOnly = true;
                this.columnSell8Percent.ReadOnly = true;
                this.columnSoodSell1.ReadOnly = true;
                this.columnSoodSell2.ReadOnly = true;
                this.columnSoodSell3.ReadOnly = true;
                this.columnSoodSell4.ReadOnly = true;
                this.columnSoodSell5.ReadOnly = true;
                this.columnSoodSell6.ReadOnly = true;
                this.columnSoodSell7.ReadOnly = true;
                this.columnSoodSell8.ReadOnly = true;
                this.columnSell1QT.AllowDBNull = false;
                this.columnSell2QT.AllowDBNull = false;
                this.columnSell3QT.AllowDBNull = false;
                this.columnSell4QT.AllowDBNull = false;
                this.columnSell5QT.AllowDBNull = false;
                this.columnSell6QT.AllowDBNull = false;
                this.columnSell7QT.AllowDBNull = false;
                this.columnSell8QT.AllowDBNull = false;
                this.columnSell1Percent_Saved.AllowDBNull = false;
                this.columnSell2Percent_Saved.AllowDBNull = false;
                this.columnSell3Percent_Saved.AllowDBNull = false;
                this.columnSell4Percent_Saved.AllowDBNull = false;
                this.columnSell5Percent_Saved.AllowDBNull = false;
                this.columnSell6Percent_Saved.AllowDBNull = false;
                this.columnSell7Percent_Saved.AllowDBNull = false;
                this.columnSell8Percent_Saved.AllowDBNull = false;
                this.columnSell1Kasr.AllowDBNull = false;
                this.columnSell2Kasr.AllowDBNull = false;
                this.columnSell3Kasr.AllowDBNull = false;
                this.columnSell4Kasr.AllowDBNull = false;
                this.columnSell5Kasr.AllowDBNull = false;
                this.columnSell6Kasr.AllowDBNull = false;
                this.columnSell7Kasr.AllowDBNull = false;
                this.columnSell8Kasr.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public sp_Products_DiscountRow Newsp_Products_DiscountRow() {
                return ((sp_Products_DiscountRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new sp_Products_DiscountRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(sp_Products_DiscountRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.sp_Products_DiscountRowChanged != null)) {
                    this.sp_Products_DiscountRowChanged(this, new sp_Products_DiscountRowChangeEvent(((sp_Products_DiscountRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.sp_Products_DiscountRowChanging != null)) {
                    this.sp_Products_DiscountRowChanging(this, new sp_Products_DiscountRowChangeEvent(((sp_Products_DiscountRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.sp_Products_DiscountRowDeleted != null)) {
                    this.sp_Products_DiscountRowDeleted(this, new sp_Products_DiscountRowChangeEvent(((sp_Products_DiscountRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.sp_Products_DiscountRowDeleting != null)) {
                    this.sp_Products_DiscountRowDeleting(this, new sp_Products_DiscountRowChangeEvent(((sp_Products_DiscountRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void Removesp_Products_DiscountRow(sp_Products_DiscountRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}

#pragma warning restore 1591
