#pragma warning disable 1591

namespace AccountingUi {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSReport : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public sp_KardexCustomer_GardeshBetweenDataTable sp_KardexCustomer_GardeshBetween {
            get {
                return this.tablesp_KardexCustomer_GardeshBetween;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public override global::System.Data.DataSet Clone() {
            DSReport cln = ((DSReport)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["sp_Customer_BedehiGeneration"] != null)) {
                    base.Tables.Add(new sp_Customer_BedehiGenerationDataTable(ds.Tables["sp_Customer_BedehiGeneration"]));
                }
                if ((ds.Tables["sp_Customer_LastTransaction"] != null)) {
                    base.Tables.Add(new sp_Customer_LastTransactionDataTable(ds.Tables["sp_Customer_LastTransaction"]));
                }
                if ((ds.Tables["VGardesh"] != null)) {
                    base.Tables.Add(new VGardeshDataTable(ds.Tables["VGardesh"]));
                }
                if ((ds.Tables["sp_GardeshHesab_SelectAll"] != null)) {
                    base.Tables.Add(new sp_GardeshHesab_SelectAllDataTable(ds.Tables["sp_GardeshHesab_SelectAll"]));
                }
                if ((ds.Tables["ReportGenerator"] != null)) {
                    base.Tables.Add(new ReportGeneratorDataTable(ds.Tables["ReportGenerator"]));
                }
                if ((ds.Tables["ReportGeneratorDet"] != null)) {
                    base.Tables.Add(new ReportGeneratorDetDataTable(ds.Tables["ReportGeneratorDet"]));
                }
                if ((ds.Tables["GardeshHesab"] != null)) {
                    base.Tables.Add(new GardeshHesabDataTable(ds.Tables["GardeshHesab"]));
                }
                if ((ds.Tables["SP_SOOD_MONTHLY"] != null)) {
                    base.Tables.Add(new SP_SOOD_MONTHLYDataTable(ds.Tables["SP_SOOD_MONTHLY"]));
                }
                if ((ds.Tables["sp_HesabKol_GardeshAll"] != null)) {
                    base.Tables.Add(new sp_HesabKol_GardeshAllDataTable(ds.Tables["sp_HesabKol_GardeshAll"]));
                }
                if ((ds.Tables["sp_HesabMoein_GardeshAll"] != null)) {
                    base.Tables.Add(new sp_HesabMoein_GardeshAllDataTable(ds.Tables["sp_HesabMoein_GardeshAll"]));
                }
                if ((ds.Tables["sp_HesabTafsil_GardeshAll"] != null)) {
                    base.Tables.Add(new sp_HesabTafsil_GardeshAllDataTable(ds.Tables["sp_HesabTafsil_GardeshAll"]));
                }
                if ((ds.Tables["SP_RPT_Moein2Tafsils"] != null)) {
                    base.Tables.Add(new SP_RPT_Moein2TafsilsDataTable(ds.Tables["SP_RPT_Moein2Tafsils"]));
                }
                if ((ds.Tables["SP_RPT_Tafsil2Moeins"] != null)) {
                    base.Tables.Add(new SP_RPT_Tafsil2MoeinsDataTable(ds.Tables["SP_RPT_Tafsil2Moeins"]));
                }
                if ((ds.Tables["SP_RPT_TajmieTafsili"] != null)) {
                    base.Tables.Add(new SP_RPT_TajmieTafsiliDataTable(ds.Tables["SP_RPT_TajmieTafsili"]));
                }
                if ((ds.Tables["sp_HesabTafsilMoeins_GardeshAll"] != null)) {
                    base.Tables.Add(new sp_HesabTafsilMoeins_GardeshAllDataTable(ds.Tables["sp_HesabTafsilMoeins_GardeshAll"]));
                }
                if ((ds.Tables["VRozname"] != null)) {
                    base.Tables.Add(new VRoznameDataTable(ds.Tables["VRozname"]));
                }
                if ((ds.Tables["SodoZian"] != null)) {
                    base.Tables.Add(new SodoZianDataTable(ds.Tables["SodoZian"]));
                }
                if ((ds.Tables["sp_Tarazname"] != null)) {
                    base.Tables.Add(new sp_TaraznameDataTable(ds.Tables["sp_Tarazname"]));
                }
                if ((ds.Tables["sp_Hesab_Select_AzTaraz"] != null)) {
                    base.Tables.Add(new sp_Hesab_Select_AzTarazDataTable(ds.Tables["sp_Hesab_Select_AzTaraz"]));
                }
                if ((ds.Tables["BazaryabNahiye"] != null)) {
                    base.Tables.Add(new BazaryabNahiyeDataTable(ds.Tables["BazaryabNahiye"]));
                }
                if ((ds.Tables["BazaryabShahr"] != null)) {
                    base.Tables.Add(new BazaryabShahrDataTable(ds.Tables["BazaryabShahr"]));
                }
                if ((ds.Tables["ListCustomer"] != null)) {
                    base.Tables.Add(new ListCustomerDataTable(ds.Tables["ListCustomer"]));
                }
                if ((ds.Tables["ListPRD"] != null)) {
                    base.Tables.Add(new ListPRDDataTable(ds.Tables["ListPRD"]));
                }
                if ((ds.Tables["sp_RoznameKOL_Tajmiee"] != null)) {
                    base.Tables.Add(new sp_RoznameKOL_TajmieeDataTable(ds.Tables["sp_RoznameKOL_Tajmiee"]));
                }
                if ((ds.Tables["sp_OrderSell_Report"] != null)) {
                    base.Tables.Add(new sp_OrderSell_ReportDataTable(ds.Tables["sp_OrderSell_Report"]));
                }
                if ((ds.Tables["sp_Reception_Report"] != null)) {
                    base.Tables.Add(new sp_Reception_ReportDataTable(ds.Tables["sp_Reception_Report"]));
                }
                if ((ds.Tables["TozieeList"] != null)) {
                    base.Tables.Add(new TozieeListDataTable(ds.Tables["TozieeList"]));
                }
                if ((ds.Tables["TableRelation"] != null)) {
                    base.Tables.Add(new TableRelationDataTable(ds.Tables["TableRelation"]));
                }
                if ((ds.Tables["Guids"] != null)) {
                    base.Tables.Add(new GuidsDataTable(ds.Tables["Guids"]));
                }
                if ((ds.Tables["VSellBack"] != null)) {
                    base.Tables.Add(new VSellBackDataTable(ds.Tables["VSellBack"]));
                }
                if ((ds.Tables["Sp_TozieeList_Tasviye"] != null)) {
                    base.Tables.Add(new Sp_TozieeList_TasviyeDataTable(ds.Tables["Sp_TozieeList_Tasviye"]));
                }
                if ((ds.Tables["sp_Customer_GardeshArzi"] != null)) {
                    base.Tables.Add(new sp_Customer_GardeshArziDataTable(ds.Tables["sp_Customer_GardeshArzi"]));
                }
                if ((ds.Tables["SP_RPT_Hesab_Taraz"] != null)) {
                    base.Tables.Add(new SP_RPT_Hesab_TarazDataTable(ds.Tables["SP_RPT_Hesab_Taraz"]));
                }
                if ((ds.Tables["VGardeshKamel"] != null)) {
                    base.Tables.Add(new VGardeshKamelDataTable(ds.Tables["VGardeshKamel"]));
                }
                if ((ds.Tables["sp_KardexCustomer_GardeshBetween"] != null)) {
                    base.Tables.Add(new sp_KardexCustomer_GardeshBetweenDataTable(ds.Tables["sp_KardexCustomer_GardeshBetween"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars(bool initTable) {
            this.tablesp_Customer_BedehiGeneration = ((sp_Customer_BedehiGenerationDataTable)(base.Tables["sp_Customer_BedehiGeneration"]));
            if ((initTable == true)) {
                if ((this.tablesp_Customer_BedehiGeneration != null)) {
                    this.tablesp_Customer_BedehiGeneration.InitVars();
                }
            }
            this.tablesp_Customer_LastTransaction = ((sp_Customer_LastTransactionDataTable)(base.Tables["sp_Customer_LastTransaction"]));
            if ((initTable == true)) {
                if ((this.tablesp_Customer_LastTransaction != null)) {
                    this.tablesp_Customer_LastTransaction.InitVars();
                }
            }
            this.tableVGardesh = ((VGardeshDataTable)(base.Tables["VGardesh"]));
            if ((initTable == true)) {
                if ((this.tableVGardesh != null)) {
                    this.tableVGardesh.InitVars();
                }
            }
            this.tablesp_GardeshHesab_SelectAll = ((sp_GardeshHesab_SelectAllDataTable)(base.Tables["sp_GardeshHesab_SelectAll"]));
            if ((initTable == true)) {
                if ((this.tablesp_GardeshHesab_SelectAll != null)) {
                    this.tablesp_GardeshHesab_SelectAll.InitVars();
                }
            }
            this.tableReportGenerator = ((ReportGeneratorDataTable)(base.Tables["ReportGenerator"]));
            if ((initTable == true)) {
                if ((this.tableReportGenerator != null)) {
                    this.tableReportGenerator.InitVars();
                }
            }
            this.tableReportGeneratorDet = ((ReportGeneratorDetDataTable)(base.Tables["ReportGeneratorDet"]));
            if ((initTable == true)) {
                if ((this.tableReportGeneratorDet != null)) {
                    this.tableReportGeneratorDet.InitVars();
                }
            }
            this.tableGardeshHesab = ((GardeshHesabDataTable)(base.Tables["GardeshHesab"]));
            if ((initTable == true)) {
                if ((this.tableGardeshHesab != null)) {
                    this.tableGardeshHesab.InitVars();
                }
            }
            this.tableSP_SOOD_MONTHLY = ((SP_SOOD_MONTHLYDataTable)(base.Tables["SP_SOOD_MONTHLY"]));
            if ((initTable == true)) {
                if ((this.tableSP_SOOD_MONTHLY != null)) {
                    this.tableSP_SOOD_MONTHLY.InitVars();
                }
            }
            this.tablesp_HesabKol_GardeshAll = ((sp_HesabKol_GardeshAllDataTable)(base.Tables["sp_HesabKol_GardeshAll"]));
            if ((initTable == true)) {
                if ((this.tablesp_HesabKol_GardeshAll != null)) {
                    this.tablesp_HesabKol_GardeshAll.InitVars();
                }
            }
            this.tablesp_HesabMoein_GardeshAll = ((sp_HesabMoein_GardeshAllDataTable)(base.Tables["sp_HesabMoein_GardeshAll"]));
            if ((initTable == true)) {
                if ((this.tablesp_HesabMoein_GardeshAll != null)) {
                    this.tablesp_HesabMoein_GardeshAll.InitVars();
                }
            }
            this.tablesp_HesabTafsil_GardeshAll = ((sp_HesabTafsil_GardeshAllDataTable)(base.Tables["sp_HesabTafsil_GardeshAll"]));
            if ((initTable == true)) {
                if ((this.tablesp_HesabTafsil_GardeshAll != null)) {
                    this.tablesp_HesabTafsil_GardeshAll.InitVars();
                }
            }
            this.tableSP_RPT_Moein2Tafsils = ((SP_RPT_Moein2TafsilsDataTable)(base.Tables["SP_RPT_Moein2Tafsils"]));
            if ((initTable == true)) {
                if ((this.tableSP_RPT_Moein2Tafsils != null)) {
                    this.tableSP_RPT_Moein2Tafsils.InitVars();
                }
            }
            this.tableSP_RPT_Tafsil2Moeins = ((SP_RPT_Tafsil2MoeinsDataTable)(base.Tables["SP_RPT_Tafsil2Moeins"]));
            if ((initTable == true)) {
                if ((this.tableSP_RPT_Tafsil2Moeins != null)) {
                    this.tableSP_RPT_Tafsil2Moeins.InitVars();
                }
            }
            this.tableSP_RPT_TajmieTafsili = ((SP_RPT_TajmieTafsiliDataTable)(base.Tables["SP_RPT_TajmieTafsili"]));
            if ((initTable == true)) {
                if ((this.tableSP_RPT_TajmieTafsili != null)) {
                    this.tableSP_RPT_TajmieTafsili.InitVars();
                }
            }
            this.tablesp_HesabTafsilMoeins_GardeshAll = ((sp_HesabTafsilMoeins_GardeshAllDataTable)(base.Tables["sp_HesabTafsilMoeins_GardeshAll"]));
            if ((initTable == true)) {
                if ((this.tablesp_HesabTafsilMoeins_GardeshAll != null)) {
                    this.tablesp_HesabTafsilMoeins_GardeshAll.InitVars();
                }
            }
            this.tableVRozname = ((VRoznameDataTable)(base.Tables["VRozname"]));
            if ((initTable == true)) {
                if ((this.tableVRozname != null)) {
                    this.tableVRozname.InitVars();
                }
            }
            this.tableSodoZian = ((SodoZianDataTable)(base.Tables["SodoZian"]));
            if ((initTable == true)) {
                if ((this.tableSodoZian != null)) {
                    this.tableSodoZian.InitVars();
                }
            }
            this.tablesp_Tarazname = ((sp_TaraznameDataTable)(base.Tables["sp_Tarazname"]));
            if ((initTable == true)) {
                if ((this.tablesp_Tarazname != null)) {
                    this.tablesp_Tarazname.InitVars();
                }
            }
            this.tablesp_Hesab_Select_AzTaraz = ((sp_Hesab_Select_AzTarazDataTable)(base.Tables["sp_Hesab_Select_AzTaraz"]));
            if ((initTable == true)) {
                if ((this.tablesp_Hesab_Select_AzTaraz != null)) {
                    this.tablesp_Hesab_Select_AzTaraz.InitVars();
                }
            }
            this.tableBazaryabNahiye = ((BazaryabNahiyeDataTable)(base.Tables["BazaryabNahiye"]));
            if ((initTable == true)) {
                if ((this.tableBazaryabNahiye != null)) {
                    this.tableBazaryabNahiye.InitVars();
                }
            }
            this.tableBazaryabShahr = ((BazaryabShahrDataTable)(base.Tables["BazaryabShahr"]));
            if ((initTable == true)) {
                if ((this.tableBazaryabShahr != null)) {
                    this.tableBazaryabShahr.InitVars();
                }
            }
            this.tableListCustomer = ((ListCustomerDataTable)(base.Tables["ListCustomer"]));
            if ((initTable == true)) {
                if ((this.tableListCustomer != null)) {
                    this.tableListCustomer.InitVars();
                }
            }
            this.tableListPRD = ((ListPRDDataTable)(base.Tables["ListPRD"]));
            if ((initTable == true)) {
                if ((this.tableListPRD != null)) {
                    this.tableListPRD.InitVars();
                }
            }
            this.tablesp_RoznameKOL_Tajmiee = ((sp_RoznameKOL_TajmieeDataTable)(base.Tables["sp_RoznameKOL_Tajmiee"]));
            if ((initTable == true)) {
                if ((this.tablesp_RoznameKOL_Tajmiee != null)) {
                    this.tablesp_RoznameKOL_Tajmiee.InitVars();
                }
            }
            this.tablesp_OrderSell_Report = ((sp_OrderSell_ReportDataTable)(base.Tables["sp_OrderSell_Report"]));
            if ((initTable == true)) {
                if ((this.tablesp_OrderSell_Report != null)) {
                    this.tablesp_OrderSell_Report.InitVars();
                }
            }
            this.tablesp_Reception_Report = ((sp_Reception_ReportDataTable)(base.Tables["sp_Reception_Report"]));
            if ((initTable == true)) {
                if ((this.tablesp_Reception_Report != null)) {
                    this.tablesp_Reception_Report.InitVars();
                }
            }
            this.tableTozieeList = ((TozieeListDataTable)(base.Tables["TozieeList"]));
            if ((initTable == true)) {
                if ((this.tableTozieeList != null)) {
                    this.tableTozieeList.InitVars();
                }
            }
            this.tableTableRelation = ((TableRelationDataTable)(base.Tables["TableRelation"]));
            if ((initTable == true)) {
                if ((this.tableTableRelation != null)) {
                    this.tableTableRelation.InitVars();
                }
            }
            this.tableGuids = ((GuidsDataTable)(base.Tables["Guids"]));
            if ((initTable == true)) {
                if ((this.tableGuids != null)) {
                    this.tableGuids.InitVars();
                }
            }
            this.tableVSellBack = ((VSellBackDataTable)(base.Tables["VSellBack"]));
            if ((initTable == true)) {
                if ((this.tableVSellBack != null)) {
                    this.tableVSellBack.InitVars();
                }
            }
            this.tableSp_TozieeList_Tasviye = ((Sp_TozieeList_TasviyeDataTable)(base.Tables["Sp_TozieeList_Tasviye"]));
            if ((initTable == true)) {
                if ((this.tableSp_TozieeList_Tasviye != null)) {
                    this.tableSp_TozieeList_Tasviye.InitVars();
                }
            }
            this.tablesp_Customer_GardeshArzi = ((sp_Customer_GardeshArziDataTable)(base.Tables["sp_Customer_GardeshArzi"]));
            if ((initTable == true)) {
                if ((this.tablesp_Customer_GardeshArzi != null)) {
                    this.tablesp_Customer_GardeshArzi.InitVars();
                }
            }
            this.tableSP_RPT_Hesab_Taraz = ((SP_RPT_Hesab_TarazDataTable)(base.Tables["SP_RPT_Hesab_Taraz"]));
            if ((initTable == true)) {
                if ((this.tableSP_RPT_Hesab_Taraz != null)) {
                    this.tableSP_RPT_Hesab_Taraz.InitVars();
                }
            }
            this.tableVGardeshKamel = ((VGardeshKamelDataTable)(base.Tables["VGardeshKamel"]));
            if ((initTable == true)) {
                if ((this.tableVGardeshKamel != null)) {
                    this.tableVGardeshKamel.InitVars();
                }
            }
            this.tablesp_KardexCustomer_GardeshBetween = ((sp_KardexCustomer_GardeshBetweenDataTable)(base.Tables["sp_KardexCustomer_GardeshBetween"]));
            if ((initTable == true)) {
                if ((this.tablesp_KardexCustomer_GardeshBetween != null)) {
                    this.tablesp_KardexCustomer_GardeshBetween.InitVars();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitClass() {
            this.DataSetName = "DSReport";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/DSReport.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tablesp_Customer_BedehiGeneration = new sp_Customer_BedehiGenerationDataTable();
            base.Tables.Add(this.tablesp_Customer_BedehiGeneration);
            this.tablesp_Customer_LastTransaction = new sp_Customer_LastTransactionDataTable();
            base.Tables.Add(this.tablesp_Customer_LastTransaction);
            this.tableVGardesh = new VGardeshDataTable();
            base.Tables.Add(this.tableVGardesh);
            this.tablesp_GardeshHesab_SelectAll = new sp_GardeshHesab_SelectAllDataTable();
            base.Tables.Add(this.tablesp_GardeshHesab_SelectAll);
            this.tableReportGenerator = new ReportGeneratorDataTable();
            base.Tables.Add(this.tableReportGenerator);
            this.tableReportGeneratorDet = new ReportGeneratorDetDataTable();
            base.Tables.Add(this.tableReportGeneratorDet);
            this.tableGardeshHesab = new GardeshHesabDataTable();
            base.Tables.Add(this.tableGardeshHesab);
            this.tableSP_SOOD_MONTHLY = new SP_SOOD_MONTHLYDataTable();
            base.Tables.Add(this.tableSP_SOOD_MONTHLY);
            this.tablesp_HesabKol_GardeshAll = new sp_HesabKol_GardeshAllDataTable();
            base.Tables.Add(this.tablesp_HesabKol_GardeshAll);
            this.tablesp_HesabMoein_GardeshAll = new sp_HesabMoein_GardeshAllDataTable();
            base.Tables.Add(this.tablesp_HesabMoein_GardeshAll);
            this.tablesp_HesabTafsil_GardeshAll = new sp_HesabTafsil_GardeshAllDataTable();
            base.Tables.Add(this.tablesp_HesabTafsil_GardeshAll);
            this.tableSP_RPT_Moein2Tafsils = new SP_RPT_Moein2TafsilsDataTable();
            base.Tables.Add(this.tableSP_RPT_Moein2Tafsils);
            this.tableSP_RPT_Tafsil2Moeins = new SP_RPT_Tafsil2MoeinsDataTable();
            base.Tables.Add(this.tableSP_RPT_Tafsil2Moeins);
            this.tableSP_RPT_TajmieTafsili = new SP_RPT_TajmieTafsiliDataTable();
            base.Tables.Add(this.tableSP_RPT_TajmieTafsili);
            this.tablesp_HesabTafsilMoeins_GardeshAll = new sp_HesabTafsilMoeins_GardeshAllDataTable();
            base.Tables.Add(this.tablesp_HesabTafsilMoeins_GardeshAll);
            this.tableVRozname = new VRoznameDataTable();
            base.Tables.Add(this.tableVRozname);
            this.tableSodoZian = new SodoZianDataTable();
            base.Tables.Add(this.tableSodoZian);
            this.tablesp_Tarazname = new sp_TaraznameDataTable();
            base.Tables.Add(this.tablesp_Tarazname);
            this.tablesp_Hesab_Select_AzTaraz = new sp_Hesab_Select_AzTarazDataTable();
            base.Tables.Add(this.tablesp_Hesab_Select_AzTaraz);
            this.tableBazaryabNahiye = new BazaryabNahiyeDataTable();
            base.Tables.Add(this.tableBazaryabNahiye);
            this.tableBazaryabShahr = new BazaryabShahrDataTable();
            base.Tables.Add(this.tableBazaryabShahr);
            this.tableListCustomer = new ListCustomerDataTable();
            base.Tables.Add(this.tableListCustomer);
            this.tableListPRD = new ListPRDDataTable();
            base.Tables.Add(this.tableListPRD);
            this.tablesp_RoznameKOL_Tajmiee = new sp_RoznameKOL_TajmieeDataTable();
            base.Tables.Add(this.tablesp_RoznameKOL_Tajmiee);
            this.tablesp_OrderSell_Report = new sp_OrderSell_ReportDataTable();
            base.Tables.Add(this.tablesp_OrderSell_Report);
            this.tablesp_Reception_Report = new sp_Reception_ReportDataTable();
            base.Tables.Add(this.tablesp_Reception_Report);
            this.tableTozieeList = new TozieeListDataTable();
            base.Tables.Add(this.tableTozieeList);
            this.tableTableRelation = new TableRelationDataTable();
            base.Tables.Add(this.tableTableRelation);
            this.tableGuids = new GuidsDataTable();
            base.Tables.Add(this.tableGuids);
            this.tableVSellBack = new VSellBackDataTable();
            base.Tables.Add(this.tableVSellBack);
            this.tableSp_TozieeList_Tasviye = new Sp_TozieeList_TasviyeDataTable();
            base.Tables.Add(this.tableSp_TozieeList_Tasviye);
            this.tablesp_Customer_GardeshArzi = new sp_Customer_GardeshArziDataTable();
            base.Tables.Add(this.tablesp_Customer_GardeshArzi);
            this.tableSP_RPT_Hesab_Taraz = new SP_RPT_Hesab_TarazDataTable();
            base.Tables.Add(this.tableSP_RPT_Hesab_Taraz);
            this.tableVGardeshKamel = new VGardeshKamelDataTable();
            base.Tables.Add(this.tableVGardeshKamel);
            this.tablesp_KardexCustomer_GardeshBetween = new sp_KardexCustomer_GardeshBetweenDataTable();
            base.Tables.Add(this.tablesp_KardexCustomer_GardeshBetween);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializesp_Customer_BedehiGeneration() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializesp_Customer_LastTransaction() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeVGardesh() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializesp_GardeshHesab_SelectAll() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeReportGenerator() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeReportGeneratorDet() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeGardeshHesab() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeSP_SOOD_MONTHLY() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializesp_HesabKol_GardeshAll() {
            return false;
        }
    }
}

#pragma warning restore 1591
