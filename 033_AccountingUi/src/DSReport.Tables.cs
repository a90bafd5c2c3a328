/*
 * Supplies the DSReport report set with its constructor, one private field for each report table,
 * and one small DataTable subclass per table. Each subclass does only two things: its
 * parameterless constructor gives the table a fixed name, and its other constructor copies the
 * name and a few settings from a table it is given. No subclass defines columns, rows or
 * constraints, so a table holds no columns until data is loaded into it.
 */
using System.Data;

namespace AccountingUi
{
    /// <summary>
    /// What the DSReport fragment (DSReport.Designer.cs, a typed DataSet's generated code) names and the tree does not
    /// hold: its constructor, fields and table classes. The schema file the generator read is not in the tree, so each
    /// table is named only; its columns come from the data read into it (ReadXml, Merge).
    /// </summary>
    public partial class DSReport
    {
        /// <summary>
        /// Starts as IncludeSchema, the SchemaSerializationMode under which the schema is written
        /// together with the data when the set is serialized.
        /// </summary>
        private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;
        /// <summary>
        /// The fields below match the nested table classes one for one and in the same order: there
        /// are 35 fields and 35 classes.
        /// </summary>
        private sp_Customer_BedehiGenerationDataTable tablesp_Customer_BedehiGeneration;
        private sp_Customer_LastTransactionDataTable tablesp_Customer_LastTransaction;
        private VGardeshDataTable tableVGardesh;
        private sp_GardeshHesab_SelectAllDataTable tablesp_GardeshHesab_SelectAll;
        private ReportGeneratorDataTable tableReportGenerator;
        private ReportGeneratorDetDataTable tableReportGeneratorDet;
        private GardeshHesabDataTable tableGardeshHesab;
        private SP_SOOD_MONTHLYDataTable tableSP_SOOD_MONTHLY;
        private sp_HesabKol_GardeshAllDataTable tablesp_HesabKol_GardeshAll;
        private sp_HesabMoein_GardeshAllDataTable tablesp_HesabMoein_GardeshAll;
        private sp_HesabTafsil_GardeshAllDataTable tablesp_HesabTafsil_GardeshAll;
        private SP_RPT_Moein2TafsilsDataTable tableSP_RPT_Moein2Tafsils;
        private SP_RPT_Tafsil2MoeinsDataTable tableSP_RPT_Tafsil2Moeins;
        private SP_RPT_TajmieTafsiliDataTable tableSP_RPT_TajmieTafsili;
        private sp_HesabTafsilMoeins_GardeshAllDataTable tablesp_HesabTafsilMoeins_GardeshAll;
        private VRoznameDataTable tableVRozname;
        private SodoZianDataTable tableSodoZian;
        private sp_TaraznameDataTable tablesp_Tarazname;
        private sp_Hesab_Select_AzTarazDataTable tablesp_Hesab_Select_AzTaraz;
        private BazaryabNahiyeDataTable tableBazaryabNahiye;
        private BazaryabShahrDataTable tableBazaryabShahr;
        private ListCustomerDataTable tableListCustomer;
        private ListPRDDataTable tableListPRD;
        private sp_RoznameKOL_TajmieeDataTable tablesp_RoznameKOL_Tajmiee;
        private sp_OrderSell_ReportDataTable tablesp_OrderSell_Report;
        private sp_Reception_ReportDataTable tablesp_Reception_Report;
        private TozieeListDataTable tableTozieeList;
        private TableRelationDataTable tableTableRelation;
        private GuidsDataTable tableGuids;
        private VSellBackDataTable tableVSellBack;
        private Sp_TozieeList_TasviyeDataTable tableSp_TozieeList_Tasviye;
        private sp_Customer_GardeshArziDataTable tablesp_Customer_GardeshArzi;
        private SP_RPT_Hesab_TarazDataTable tableSP_RPT_Hesab_Taraz;
        private VGardeshKamelDataTable tableVGardeshKamel;
        private sp_KardexCustomer_GardeshBetweenDataTable tablesp_KardexCustomer_GardeshBetween;

        /// <summary>
        /// InitClass runs between BeginInit and EndInit, so its setup takes place inside the set's
        /// initialization bracket rather than as a series of separate changes.
        /// </summary>
        public DSReport()
        {
            BeginInit();
            InitClass();
            EndInit();
        }

        /// <summary>A report table of DSReport: a table of the name, or a copy of a read table's name and settings.</summary>
        public class ReportTable : DataTable
        {
            /// <summary>
            /// The name given here is the TableName that lookups by name and the matching of tables
            /// in ReadXml and Merge depend on.
            /// </summary>
            public ReportTable(string name) : base(name) { }

            /// <summary>
            /// A null table throws NullReferenceException when TableName is read, before the body
            /// runs.
            /// </summary>
            public ReportTable(DataTable table) : base(table.TableName)
            {
                // These five settings are copied one by one from the source table. The new table
                // keeps its source's case sensitivity and culture, so string comparison and
                // sorting behave the same as in the source, but it starts empty.
                CaseSensitive = table.CaseSensitive;
                Locale = table.Locale;
                Namespace = table.Namespace;
                Prefix = table.Prefix;
                MinimumCapacity = table.MinimumCapacity;
            }

            internal void InitVars() { }
        }

        /// <summary>
        /// Every class below follows the same pattern. For example, new
        /// sp_Customer_BedehiGenerationDataTable() yields a table named
        /// "sp_Customer_BedehiGeneration" with zero columns, which is the class name without its
        /// DataTable suffix.
        /// </summary>
        public class sp_Customer_BedehiGenerationDataTable : ReportTable { public sp_Customer_BedehiGenerationDataTable() : base("sp_Customer_BedehiGeneration") { } public sp_Customer_BedehiGenerationDataTable(DataTable table) : base(table) { } }
        public class sp_Customer_LastTransactionDataTable : ReportTable { public sp_Customer_LastTransactionDataTable() : base("sp_Customer_LastTransaction") { } public sp_Customer_LastTransactionDataTable(DataTable table) : base(table) { } }
        /// <summary>
        /// The copying constructor does not enforce the class's own name: new VGardeshDataTable(t),
        /// where t is named "X", produces a table named "X", not "VGardesh". Code that looks tables
        /// up by name should therefore pass in a source table that already carries the expected
        /// name.
        /// </summary>
        public class VGardeshDataTable : ReportTable { public VGardeshDataTable() : base("VGardesh") { } public VGardeshDataTable(DataTable table) : base(table) { } }
        public class sp_GardeshHesab_SelectAllDataTable : ReportTable { public sp_GardeshHesab_SelectAllDataTable() : base("sp_GardeshHesab_SelectAll") { } public sp_GardeshHesab_SelectAllDataTable(DataTable table) : base(table) { } }
        public class ReportGeneratorDataTable : ReportTable { public ReportGeneratorDataTable() : base("ReportGenerator") { } public ReportGeneratorDataTable(DataTable table) : base(table) { } }
        public class ReportGeneratorDetDataTable : ReportTable { public ReportGeneratorDetDataTable() : base("ReportGeneratorDet") { } public ReportGeneratorDetDataTable(DataTable table) : base(table) { } }
        public class GardeshHesabDataTable : ReportTable { public GardeshHesabDataTable() : base("GardeshHesab") { } public GardeshHesabDataTable(DataTable table) : base(table) { } }
        public class SP_SOOD_MONTHLYDataTable : ReportTable { public SP_SOOD_MONTHLYDataTable() : base("SP_SOOD_MONTHLY") { } public SP_SOOD_MONTHLYDataTable(DataTable table) : base(table) { } }
        public class sp_HesabKol_GardeshAllDataTable : ReportTable { public sp_HesabKol_GardeshAllDataTable() : base("sp_HesabKol_GardeshAll") { } public sp_HesabKol_GardeshAllDataTable(DataTable table) : base(table) { } }
        public class sp_HesabMoein_GardeshAllDataTable : ReportTable { public sp_HesabMoein_GardeshAllDataTable() : base("sp_HesabMoein_GardeshAll") { } public sp_HesabMoein_GardeshAllDataTable(DataTable table) : base(table) { } }
        public class sp_HesabTafsil_GardeshAllDataTable : ReportTable { public sp_HesabTafsil_GardeshAllDataTable() : base("sp_HesabTafsil_GardeshAll") { } public sp_HesabTafsil_GardeshAllDataTable(DataTable table) : base(table) { } }
        public class SP_RPT_Moein2TafsilsDataTable : ReportTable { public SP_RPT_Moein2TafsilsDataTable() : base("SP_RPT_Moein2Tafsils") { } public SP_RPT_Moein2TafsilsDataTable(DataTable table) : base(table) { } }
        public class SP_RPT_Tafsil2MoeinsDataTable : ReportTable { public SP_RPT_Tafsil2MoeinsDataTable() : base("SP_RPT_Tafsil2Moeins") { } public SP_RPT_Tafsil2MoeinsDataTable(DataTable table) : base(table) { } }
        public class SP_RPT_TajmieTafsiliDataTable : ReportTable { public SP_RPT_TajmieTafsiliDataTable() : base("SP_RPT_TajmieTafsili") { } public SP_RPT_TajmieTafsiliDataTable(DataTable table) : base(table) { } }
        public class sp_HesabTafsilMoeins_GardeshAllDataTable : ReportTable { public sp_HesabTafsilMoeins_GardeshAllDataTable() : base("sp_HesabTafsilMoeins_GardeshAll") { } public sp_HesabTafsilMoeins_GardeshAllDataTable(DataTable table) : base(table) { } }
        public class VRoznameDataTable : ReportTable { public VRoznameDataTable() : base("VRozname") { } public VRoznameDataTable(DataTable table) : base(table) { } }
        public class SodoZianDataTable : ReportTable { public SodoZianDataTable() : base("SodoZian") { } public SodoZianDataTable(DataTable table) : base(table) { } }
        /// <summary>
        /// The fixed name is case-sensitive text and must stay exactly as written, with its "sp_"
        /// prefix, for data loaded under that name to land in this table.
        /// </summary>
        public class sp_TaraznameDataTable : ReportTable { public sp_TaraznameDataTable() : base("sp_Tarazname") { } public sp_TaraznameDataTable(DataTable table) : base(table) { } }
        public class sp_Hesab_Select_AzTarazDataTable : ReportTable { public sp_Hesab_Select_AzTarazDataTable() : base("sp_Hesab_Select_AzTaraz") { } public sp_Hesab_Select_AzTarazDataTable(DataTable table) : base(table) { } }
        public class BazaryabNahiyeDataTable : ReportTable { public BazaryabNahiyeDataTable() : base("BazaryabNahiye") { } public BazaryabNahiyeDataTable(DataTable table) : base(table) { } }
        public class BazaryabShahrDataTable : ReportTable { public BazaryabShahrDataTable() : base("BazaryabShahr") { } public BazaryabShahrDataTable(DataTable table) : base(table) { } }
        public class ListCustomerDataTable : ReportTable { public ListCustomerDataTable() : base("ListCustomer") { } public ListCustomerDataTable(DataTable table) : base(table) { } }
        public class ListPRDDataTable : ReportTable { public ListPRDDataTable() : base("ListPRD") { } public ListPRDDataTable(DataTable table) : base(table) { } }
        public class sp_RoznameKOL_TajmieeDataTable : ReportTable { public sp_RoznameKOL_TajmieeDataTable() : base("sp_RoznameKOL_Tajmiee") { } public sp_RoznameKOL_TajmieeDataTable(DataTable table) : base(table) { } }
        public class sp_OrderSell_ReportDataTable : ReportTable { public sp_OrderSell_ReportDataTable() : base("sp_OrderSell_Report") { } public sp_OrderSell_ReportDataTable(DataTable table) : base(table) { } }
        public class sp_Reception_ReportDataTable : ReportTable { public sp_Reception_ReportDataTable() : base("sp_Reception_Report") { } public sp_Reception_ReportDataTable(DataTable table) : base(table) { } }
        public class TozieeListDataTable : ReportTable { public TozieeListDataTable() : base("TozieeList") { } public TozieeListDataTable(DataTable table) : base(table) { } }
        public class TableRelationDataTable : ReportTable { public TableRelationDataTable() : base("TableRelation") { } public TableRelationDataTable(DataTable table) : base(table) { } }
        public class GuidsDataTable : ReportTable { public GuidsDataTable() : base("Guids") { } public GuidsDataTable(DataTable table) : base(table) { } }
        public class VSellBackDataTable : ReportTable { public VSellBackDataTable() : base("VSellBack") { } public VSellBackDataTable(DataTable table) : base(table) { } }
        /// <summary>
        /// This class's name starts with a capital "Sp_", unlike most of its neighbours, and its
        /// table name keeps the same capital.
        /// </summary>
        public class Sp_TozieeList_TasviyeDataTable : ReportTable { public Sp_TozieeList_TasviyeDataTable() : base("Sp_TozieeList_Tasviye") { } public Sp_TozieeList_TasviyeDataTable(DataTable table) : base(table) { } }
        public class sp_Customer_GardeshArziDataTable : ReportTable { public sp_Customer_GardeshArziDataTable() : base("sp_Customer_GardeshArzi") { } public sp_Customer_GardeshArziDataTable(DataTable table) : base(table) { } }
        public class SP_RPT_Hesab_TarazDataTable : ReportTable { public SP_RPT_Hesab_TarazDataTable() : base("SP_RPT_Hesab_Taraz") { } public SP_RPT_Hesab_TarazDataTable(DataTable table) : base(table) { } }
        public class VGardeshKamelDataTable : ReportTable { public VGardeshKamelDataTable() : base("VGardeshKamel") { } public VGardeshKamelDataTable(DataTable table) : base(table) { } }
        /// <summary>
        /// Like every class above, a table made through the copying constructor takes its settings
        /// from the source but none of its data.
        /// </summary>
        public class sp_KardexCustomer_GardeshBetweenDataTable : ReportTable { public sp_KardexCustomer_GardeshBetweenDataTable() : base("sp_KardexCustomer_GardeshBetween") { } public sp_KardexCustomer_GardeshBetweenDataTable(DataTable table) : base(table) { } }
    }
}
