/*
 * Defines the SMS tables of the DSSMS typed DataSet through one generic base class,
 * SmsTable<TRow>. The base adds columns from a list of name and type pairs and provides a typed
 * indexer and a row count. AddSmsTables, run by the DSSMS constructor, adds fifteen tables, and
 * the properties below find them again by name. Each table class overrides NewRowFromBuilder to
 * build its own row class, and the row getters read values by column name, so a column renamed in
 * a table constructor must be renamed in its row class too.
 */
using System;
using System.Data;

namespace PayamakDAL
{
    /// <summary>
    /// The SMS tables of the typed DataSet (outbox, templates, the box tree, bulk sends, number statuses, web phone-book sources, users, and the
    /// auto-answer, deleted and draft boxes whose row classes stand in DSSMS.Designer.cs), with the columns the DAL
    /// procedures fill and the Business classes read. Written as DSSMS.PhoneBook.cs was: no generated file holds them.
    /// </summary>
    public partial class DSSMS
    {
        private void AddSmsTables()
        {
            // The names passed to each table's base constructor are the keys the properties below
            // use. A table class with no line here leaves its property returning null.
            Tables.Add(new SMSOutBoxDataTable());
            Tables.Add(new SP_SmsSent_RefrencedIDDataTable());
            Tables.Add(new BulkSentDataTable());
            Tables.Add(new BulkSentDetailsDataTable());
            Tables.Add(new BulkSentDetails_GSMDataTable());
            Tables.Add(new sp_BulkSentDetails_SelectNextRowDataTable());
            Tables.Add(new MobStatuseDataTable());
            Tables.Add(new Net_PhoneDataTable());
            Tables.Add(new SMS_UserDataTable());
            Tables.Add(new SMSAutoAnswerDataTable());
            Tables.Add(new SMSDeleteDataTable());
            Tables.Add(new SMSDraftDataTable());
            Tables.Add(new SMSTemplateDataTable());
            Tables.Add(new SMSInboxDataTable());
            Tables.Add(new BoxTreeDataTable());
        }

        /// <summary>
        /// Each property looks its table up by name on every call and casts it. DAL code that fills
        /// a table by name must use these exact names for the rows to land in the typed tables.
        /// </summary>
        public SMSInboxDataTable SMSInbox => (SMSInboxDataTable)Tables["SMSInbox"];
        public SMSTemplateDataTable SMSTemplate => (SMSTemplateDataTable)Tables["SMSTemplate"];
        public BoxTreeDataTable BoxTree => (BoxTreeDataTable)Tables["BoxTree"];
        public SMSOutBoxDataTable SMSOutBox => (SMSOutBoxDataTable)Tables["SMSOutBox"];
        public SP_SmsSent_RefrencedIDDataTable SP_SmsSent_RefrencedID => (SP_SmsSent_RefrencedIDDataTable)Tables["SP_SmsSent_RefrencedID"];
        public BulkSentDataTable BulkSent => (BulkSentDataTable)Tables["BulkSent"];
        public BulkSentDetailsDataTable BulkSentDetails => (BulkSentDetailsDataTable)Tables["BulkSentDetails"];
        public BulkSentDetails_GSMDataTable BulkSentDetails_GSM => (BulkSentDetails_GSMDataTable)Tables["BulkSentDetails_GSM"];
        public sp_BulkSentDetails_SelectNextRowDataTable sp_BulkSentDetails_SelectNextRow => (sp_BulkSentDetails_SelectNextRowDataTable)Tables["sp_BulkSentDetails_SelectNextRow"];
        public MobStatuseDataTable MobStatuse => (MobStatuseDataTable)Tables["MobStatuse"];
        public Net_PhoneDataTable Net_Phone => (Net_PhoneDataTable)Tables["Net_Phone"];
        public SMS_UserDataTable SMS_User => (SMS_UserDataTable)Tables["SMS_User"];
        public SMSAutoAnswerDataTable SMSAutoAnswer => (SMSAutoAnswerDataTable)Tables["SMSAutoAnswer"];
        public SMSDeleteDataTable SMSDelete => (SMSDeleteDataTable)Tables["SMSDelete"];
        public SMSDraftDataTable SMSDraft => (SMSDraftDataTable)Tables["SMSDraft"];

        /// <summary>A table of rows TRow with the given columns, read by index as the generated tables are.</summary>
        public abstract class SmsTable<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// Columns are added in the order given, which becomes the table's column order. A
            /// repeated column name makes Columns.Add throw a DuplicateNameException.
            /// </summary>
            protected SmsTable(string name, params (string Name, Type Type)[] columns) : base(name)
            {
                foreach (var (columnName, type) in columns)
                    Columns.Add(columnName, type);
            }

            /// <summary>
            /// This cast works only if the subclass overrides NewRowFromBuilder to build TRow.
            /// Otherwise DataTable builds plain DataRow objects and the cast throws.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];

            /// <summary>
            /// DataTable itself has no Count member; this one counts Rows, including rows marked
            /// deleted but not yet accepted. The SMSTemplate id constructor uses Count == 0 to
            /// detect that no row was found.
            /// </summary>
            public int Count => Rows.Count;

            /// <summary>
            /// GetRowType only reports the row type to DataTable; the instance is built by the
            /// NewRowFromBuilder override in each subclass.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);
        }

        public class SMSOutBoxDataTable : SmsTable<SMSOutBoxRow>
        {
            /// <summary>
            /// Names such as SchadulingDateM, SchadulingType and RefrencedID keep their spelling.
            /// The procedure's result must use the same names so Fill puts values into these typed
            /// columns instead of adding new ones.
            /// </summary>
            public SMSOutBoxDataTable() : base("SMSOutBox", ("ID", typeof(int)), ("Message", typeof(string)), ("Number", typeof(string)), ("DateM", typeof(DateTime)), ("Priority", typeof(short)), ("DeletedItemsID", typeof(int)), ("DraftID", typeof(int)), ("RStr2", typeof(string)), ("RStr3", typeof(string)), ("RStr4", typeof(string)), ("RStr5", typeof(string)), ("SchadulingDateM", typeof(DateTime)), ("SchadulingType", typeof(short)), ("SentBoxID", typeof(int)), ("ST", typeof(bool)), ("SenderNumber", typeof(string)), ("RefrencedID", typeof(int)), ("AccountID", typeof(int)))
            {
            }

            /// <summary>
            /// Without this override the indexer's cast to SMSOutBoxRow would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSOutBoxRow(builder);
        }

        public class SMSOutBoxRow : DataRow
        {
            internal SMSOutBoxRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// The row reads columns by name string, so a renamed column breaks these getters at
            /// run time, not at compile time.
            /// </summary>
            public int ID => (int)this["ID"];
            public string Message => (string)this["Message"];
            public string Number => (string)this["Number"];
            public DateTime DateM => (DateTime)this["DateM"];
            /// <summary>
            /// Priority is a short, the same underlying type as SentSMSTypeEnum, whose SmsCheck
            /// value is 1.
            /// </summary>
            public short Priority => (short)this["Priority"];
            public int DeletedItemsID => (int)this["DeletedItemsID"];
            public int DraftID => (int)this["DraftID"];
            public string RStr2 => (string)this["RStr2"];
            public string RStr3 => (string)this["RStr3"];
            public string RStr4 => (string)this["RStr4"];
            public string RStr5 => (string)this["RStr5"];
            public DateTime SchadulingDateM => (DateTime)this["SchadulingDateM"];
            public short SchadulingType => (short)this["SchadulingType"];
            public int SentBoxID => (int)this["SentBoxID"];
            /// <summary>
            /// ID, Message, Number, DateM, Priority, SchadulingType, ST and AccountID have no null
            /// check here, so a DBNull in any of them throws InvalidCastException when read.
            /// </summary>
            public bool ST => (bool)this["ST"];
            public string SenderNumber => (string)this["SenderNumber"];
            public int RefrencedID => (int)this["RefrencedID"];
            public int AccountID => (int)this["AccountID"];
            /// <summary>
            /// The Is...Null methods cover the columns the outbox may leave empty. Read the
            /// matching property only after its check returns false.
            /// </summary>
            public bool IsDeletedItemsIDNull() => IsNull("DeletedItemsID");
            public bool IsDraftIDNull() => IsNull("DraftID");
            public bool IsRStr2Null() => IsNull("RStr2");
            public bool IsRStr3Null() => IsNull("RStr3");
            public bool IsRStr4Null() => IsNull("RStr4");
            public bool IsRStr5Null() => IsNull("RStr5");
            public bool IsSchadulingDateMNull() => IsNull("SchadulingDateM");
            public bool IsSentBoxIDNull() => IsNull("SentBoxID");
            public bool IsSenderNumberNull() => IsNull("SenderNumber");
            public bool IsRefrencedIDNull() => IsNull("RefrencedID");
        }

        public class SP_SmsSent_RefrencedIDDataTable : SmsTable<SP_SmsSent_RefrencedIDRow>
        {
            /// <summary>
            /// This table has a single string column, RefrencedIDs, so a result comes back as one
            /// row carrying all the ids in one text value.
            /// </summary>
            public SP_SmsSent_RefrencedIDDataTable() : base("SP_SmsSent_RefrencedID", ("RefrencedIDs", typeof(string)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SP_SmsSent_RefrencedIDRow(builder);
        }

        public class SP_SmsSent_RefrencedIDRow : DataRow
        {
            internal SP_SmsSent_RefrencedIDRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string RefrencedIDs => (string)this["RefrencedIDs"];
            /// <summary>
            /// Check IsRefrencedIDsNull before reading RefrencedIDs, because a DBNull value throws
            /// on the cast.
            /// </summary>
            public bool IsRefrencedIDsNull() => IsNull("RefrencedIDs");
        }

        public class BulkSentDataTable : SmsTable<BulkSentRow>
        {
            /// <summary>
            /// BulkSent uses a short ID and a short ST, unlike the bool ST of the outbox and most
            /// other tables. Cost is a decimal, and Part is a short.
            /// </summary>
            public BulkSentDataTable() : base("BulkSent", ("ID", typeof(short)), ("Message", typeof(string)), ("Description", typeof(string)), ("DateM", typeof(DateTime)), ("Count", typeof(int)), ("CountSent", typeof(int)), ("CountNotSent", typeof(int)), ("CountUnknown", typeof(int)), ("Cost", typeof(decimal)), ("Part", typeof(short)), ("ST", typeof(short)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BulkSentRow(builder);
        }

        public class BulkSentRow : DataRow
        {
            internal BulkSentRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// No getter in this row has a null check, so any DBNull in a BulkSent row throws when
            /// its property is read.
            /// </summary>
            public short ID => (short)this["ID"];
            public string Message => (string)this["Message"];
            public string Description => (string)this["Description"];
            public DateTime DateM => (DateTime)this["DateM"];
            public int Count => (int)this["Count"];
            public int CountSent => (int)this["CountSent"];
            public int CountNotSent => (int)this["CountNotSent"];
            public int CountUnknown => (int)this["CountUnknown"];
            public decimal Cost => (decimal)this["Cost"];
            public short Part => (short)this["Part"];
            public short ST => (short)this["ST"];
        }

        public class BulkSentDetailsDataTable : SmsTable<BulkSentDetailsRow>
        {
            /// <summary>
            /// BulkID is a short like BulkSent.ID. RefrensedID is an int here but a string in
            /// BulkSentDetails_GSM.
            /// </summary>
            public BulkSentDetailsDataTable() : base("BulkSentDetails", ("BulkID", typeof(short)), ("Mob", typeof(string)), ("Statuse", typeof(short)), ("RefrensedID", typeof(int)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BulkSentDetailsRow(builder);
        }

        public class BulkSentDetailsRow : DataRow
        {
            internal BulkSentDetailsRow(DataRowBuilder rb) : base(rb)
            {
            }

            public short BulkID => (short)this["BulkID"];
            public string Mob => (string)this["Mob"];
            public short Statuse => (short)this["Statuse"];
            /// <summary>
            /// A DBNull RefrensedID throws here.
            /// </summary>
            public int RefrensedID => (int)this["RefrensedID"];
        }

        public class BulkSentDetails_GSMDataTable : SmsTable<BulkSentDetails_GSMRow>
        {
            /// <summary>
            /// This table has the same columns as BulkSentDetails except RefrensedID, which is a
            /// string here. The two tables therefore keep separate row classes.
            /// </summary>
            public BulkSentDetails_GSMDataTable() : base("BulkSentDetails_GSM", ("BulkID", typeof(short)), ("Mob", typeof(string)), ("Statuse", typeof(short)), ("RefrensedID", typeof(string)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BulkSentDetails_GSMRow(builder);
        }

        public class BulkSentDetails_GSMRow : DataRow
        {
            internal BulkSentDetails_GSMRow(DataRowBuilder rb) : base(rb)
            {
            }

            public short BulkID => (short)this["BulkID"];
            public string Mob => (string)this["Mob"];
            public short Statuse => (short)this["Statuse"];
            public string RefrensedID => (string)this["RefrensedID"];
        }

        public class sp_BulkSentDetails_SelectNextRowDataTable : SmsTable<sp_BulkSentDetails_SelectNextRowRow>
        {
            /// <summary>
            /// The table takes its name from the procedure sp_BulkSentDetails_SelectNextRow. A Fill
            /// must name this table for the BulkID, Mob and Message values to land in these typed
            /// columns.
            /// </summary>
            public sp_BulkSentDetails_SelectNextRowDataTable() : base("sp_BulkSentDetails_SelectNextRow", ("BulkID", typeof(short)), ("Mob", typeof(string)), ("Message", typeof(string)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new sp_BulkSentDetails_SelectNextRowRow(builder);
        }

        public class sp_BulkSentDetails_SelectNextRowRow : DataRow
        {
            internal sp_BulkSentDetails_SelectNextRowRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// BulkID is a short, matching BulkSent.ID and BulkSentDetails.BulkID.
            /// </summary>
            public short BulkID => (short)this["BulkID"];
            public string Mob => (string)this["Mob"];
            public string Message => (string)this["Message"];
        }

        public class MobStatuseDataTable : SmsTable<MobStatuseRow>
        {
            /// <summary>
            /// Count, Failed, Success and UnKnown are shorts. A number above 32767 from the
            /// database cannot be stored in these columns and makes the fill fail.
            /// </summary>
            public MobStatuseDataTable() : base("MobStatuse", ("Mob", typeof(string)), ("Count", typeof(short)), ("Failed", typeof(short)), ("Success", typeof(short)), ("UnKnown", typeof(short)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MobStatuseRow(builder);
        }

        public class MobStatuseRow : DataRow
        {
            internal MobStatuseRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string Mob => (string)this["Mob"];
            public short Count => (short)this["Count"];
            public short Failed => (short)this["Failed"];
            public short Success => (short)this["Success"];
            public short UnKnown => (short)this["UnKnown"];
        }

        public class Net_PhoneDataTable : SmsTable<Net_PhoneRow>
        {
            /// <summary>
            /// Every column except ReadST is a string. The regex columns hold text; nothing in this
            /// class compiles or checks them.
            /// </summary>
            public Net_PhoneDataTable() : base("Net_Phone", ("URL", typeof(string)), ("CompanyNameRegex", typeof(string)), ("FullNameRegex", typeof(string)), ("NameRegex", typeof(string)), ("FamilyRegex", typeof(string)), ("Tel1Regex", typeof(string)), ("Tel2Regex", typeof(string)), ("Tel3Regex", typeof(string)), ("Tel4Regex", typeof(string)), ("Address1Regex", typeof(string)), ("Address2Regex", typeof(string)), ("Content", typeof(string)), ("EMail", typeof(string)), ("Ostan", typeof(string)), ("City", typeof(string)), ("WorkGroup", typeof(string)), ("WorkContext", typeof(string)), ("Mob1Regex", typeof(string)), ("Mob2Regex", typeof(string)), ("R1", typeof(string)), ("R2", typeof(string)), ("R3", typeof(string)), ("R4", typeof(string)), ("R5", typeof(string)), ("ReadST", typeof(int)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new Net_PhoneRow(builder);
        }

        public class Net_PhoneRow : DataRow
        {
            internal Net_PhoneRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// None of these getters has a null check, so an empty field must arrive as a string
            /// and not as DBNull, or reading it throws.
            /// </summary>
            public string URL => (string)this["URL"];
            public string CompanyNameRegex => (string)this["CompanyNameRegex"];
            public string FullNameRegex => (string)this["FullNameRegex"];
            public string NameRegex => (string)this["NameRegex"];
            public string FamilyRegex => (string)this["FamilyRegex"];
            public string Tel1Regex => (string)this["Tel1Regex"];
            public string Tel2Regex => (string)this["Tel2Regex"];
            public string Tel3Regex => (string)this["Tel3Regex"];
            public string Tel4Regex => (string)this["Tel4Regex"];
            public string Address1Regex => (string)this["Address1Regex"];
            public string Address2Regex => (string)this["Address2Regex"];
            public string Content => (string)this["Content"];
            public string EMail => (string)this["EMail"];
            public string Ostan => (string)this["Ostan"];
            public string City => (string)this["City"];
            public string WorkGroup => (string)this["WorkGroup"];
            public string WorkContext => (string)this["WorkContext"];
            public string Mob1Regex => (string)this["Mob1Regex"];
            public string Mob2Regex => (string)this["Mob2Regex"];
            public string R1 => (string)this["R1"];
            public string R2 => (string)this["R2"];
            public string R3 => (string)this["R3"];
            public string R4 => (string)this["R4"];
            public string R5 => (string)this["R5"];
            /// <summary>
            /// ReadST is the only int column of the table.
            /// </summary>
            public int ReadST => (int)this["ReadST"];
        }

        public class SMS_UserDataTable : SmsTable<SMS_UserRow>
        {
            /// <summary>
            /// Code is an int, separate from the int ID, and Status is a bool.
            /// </summary>
            public SMS_UserDataTable() : base("SMS_User", ("ID", typeof(int)), ("Name", typeof(string)), ("Code", typeof(int)), ("Status", typeof(bool)), ("Password", typeof(string)), ("Description", typeof(string)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMS_UserRow(builder);
        }

        public class SMS_UserRow : DataRow
        {
            internal SMS_UserRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int ID => (int)this["ID"];
            public string Name => (string)this["Name"];
            public int Code => (int)this["Code"];
            public bool Status => (bool)this["Status"];
            public string Password => (string)this["Password"];
            public string Description => (string)this["Description"];
            /// <summary>
            /// Description is the only SMS_User column with a null check; the other getters throw
            /// on DBNull.
            /// </summary>
            public bool IsDescriptionNull() => IsNull("Description");
        }

        public class SMSAutoAnswerDataTable : SmsTable<SMSAutoAnswerRow>
        {
            /// <summary>
            /// The column keeps the spelling Answer_Mesage. The answer text comes in three more
            /// pairs: before-date, after-date and max, each with a short type column. Answer_Count
            /// and Answer_Max are ints, and Date_Start and Date_End are DateTime values.
            /// </summary>
            public SMSAutoAnswerDataTable() : base("SMSAutoAnswer", ("ID", typeof(int)), ("InComeMessage", typeof(string)), ("Answer_Mesage", typeof(string)), ("Answer_Type", typeof(short)), ("Answer_Message_BeforeDate", typeof(string)), ("Answer_Type_BeforeDate", typeof(short)), ("Answer_Message_AfterDate", typeof(string)), ("Answer_Type_AfterDate", typeof(short)), ("Answer_Message_Max", typeof(string)), ("Answer_Type_Max", typeof(short)), ("Answer_Count", typeof(int)), ("Answer_Max", typeof(int)), ("Date_Start", typeof(DateTime)), ("Date_End", typeof(DateTime)), ("DateM", typeof(DateTime)), ("DateSH", typeof(string)), ("ST", typeof(bool)))
            {
            }

            /// <summary>
            /// These column properties look the column up by name on every call, unlike the
            /// phone-book tables, which keep the DataColumn from their constructor. A column
            /// missing from Columns makes the property return null.
            /// </summary>
            public DataColumn IDColumn => Columns["ID"];
            public DataColumn InComeMessageColumn => Columns["InComeMessage"];
            public DataColumn Answer_MesageColumn => Columns["Answer_Mesage"];
            public DataColumn Answer_TypeColumn => Columns["Answer_Type"];
            public DataColumn Answer_Message_BeforeDateColumn => Columns["Answer_Message_BeforeDate"];
            public DataColumn Answer_Type_BeforeDateColumn => Columns["Answer_Type_BeforeDate"];
            public DataColumn Answer_Message_AfterDateColumn => Columns["Answer_Message_AfterDate"];
            public DataColumn Answer_Type_AfterDateColumn => Columns["Answer_Type_AfterDate"];
            public DataColumn Answer_Message_MaxColumn => Columns["Answer_Message_Max"];
            public DataColumn Answer_Type_MaxColumn => Columns["Answer_Type_Max"];
            public DataColumn Answer_CountColumn => Columns["Answer_Count"];
            public DataColumn Answer_MaxColumn => Columns["Answer_Max"];
            public DataColumn Date_StartColumn => Columns["Date_Start"];
            public DataColumn Date_EndColumn => Columns["Date_End"];
            public DataColumn DateMColumn => Columns["DateM"];
            public DataColumn DateSHColumn => Columns["DateSH"];
            public DataColumn STColumn => Columns["ST"];

            /// <summary>
            /// Rows of this table are built as SMSAutoAnswerRow, so the inherited indexer returns
            /// that type.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSAutoAnswerRow(builder);
        }

        public class SMSDeleteDataTable : SmsTable<SMSDeleteRow>
        {
            /// <summary>
            /// SMSDelete has the inbox columns plus BoxType, a short, and the deletion time twice:
            /// as DateTime in DeleteDateM and as a string in DeleteDateSH.
            /// </summary>
            public SMSDeleteDataTable() : base("SMSDelete", ("ID", typeof(int)), ("Message", typeof(string)), ("Number", typeof(string)), ("FixMessage", typeof(string)), ("DateM", typeof(DateTime)), ("DateSH", typeof(string)), ("CustomerID", typeof(int)), ("CustomerName", typeof(string)), ("RStr1", typeof(string)), ("RStr2", typeof(string)), ("RStr3", typeof(string)), ("RStr4", typeof(string)), ("RStr5", typeof(string)), ("BoxType", typeof(short)), ("DeleteDateM", typeof(DateTime)), ("DeleteDateSH", typeof(string)), ("ST", typeof(bool)))
            {
            }

            /// <summary>
            /// Like the auto-answer table, these column properties find the column by name on each
            /// call.
            /// </summary>
            public DataColumn IDColumn => Columns["ID"];
            public DataColumn MessageColumn => Columns["Message"];
            public DataColumn NumberColumn => Columns["Number"];
            public DataColumn FixMessageColumn => Columns["FixMessage"];
            public DataColumn DateMColumn => Columns["DateM"];
            public DataColumn DateSHColumn => Columns["DateSH"];
            public DataColumn CustomerIDColumn => Columns["CustomerID"];
            public DataColumn CustomerNameColumn => Columns["CustomerName"];
            public DataColumn RStr1Column => Columns["RStr1"];
            public DataColumn RStr2Column => Columns["RStr2"];
            public DataColumn RStr3Column => Columns["RStr3"];
            public DataColumn RStr4Column => Columns["RStr4"];
            public DataColumn RStr5Column => Columns["RStr5"];
            public DataColumn BoxTypeColumn => Columns["BoxType"];
            public DataColumn DeleteDateMColumn => Columns["DeleteDateM"];
            public DataColumn DeleteDateSHColumn => Columns["DeleteDateSH"];
            public DataColumn STColumn => Columns["ST"];

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSDeleteRow(builder);
        }

        public class SMSDraftDataTable : SmsTable<SMSDraftRow>
        {
            public SMSDraftDataTable() : base("SMSDraft", ("ID", typeof(int)), ("Message", typeof(string)), ("Number", typeof(string)), ("FixMessage", typeof(string)), ("DateM", typeof(DateTime)))
            {
            }

            public DataColumn IDColumn => Columns["ID"];
            public DataColumn MessageColumn => Columns["Message"];
            public DataColumn NumberColumn => Columns["Number"];
            public DataColumn FixMessageColumn => Columns["FixMessage"];
            public DataColumn DateMColumn => Columns["DateM"];

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSDraftRow(builder);
        }

        public class SMSTemplateDataTable : SmsTable<SMSTemplateRow>
        {
            /// <summary>
            /// The column keeps the spelling DateregisterPersian and holds the string date that
            /// SMSTemplate.SaveAsync computes. TopST and EndST are ints.
            /// </summary>
            public SMSTemplateDataTable() : base("SMSTemplate", ("ID", typeof(int)), ("Title", typeof(string)), ("Content", typeof(string)), ("DateRegister", typeof(DateTime)), ("DateregisterPersian", typeof(string)), ("GroupName", typeof(string)), ("Count", typeof(int)), ("TopST", typeof(int)), ("EndST", typeof(int)), ("Status", typeof(bool)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSTemplateRow(builder);
        }

        public class SMSTemplateRow : DataRow
        {
            internal SMSTemplateRow(DataRowBuilder rb) : base(rb)
            {
            }
            /// <summary>
            /// The SMSTemplate id constructor reads ID, Title, Content, DateRegister, GroupName,
            /// Count and Status from this row. None has a null check, so a DBNull in any of them
            /// makes that constructor throw.
            /// </summary>
            public int ID => (int)this["ID"];
            public string Title => (string)this["Title"];
            public string Content => (string)this["Content"];
            public DateTime DateRegister => (DateTime)this["DateRegister"];
            public string DateregisterPersian => (string)this["DateregisterPersian"];
            public string GroupName => (string)this["GroupName"];
            public int Count => (int)this["Count"];
            public int TopST => (int)this["TopST"];
            public int EndST => (int)this["EndST"];
            public bool Status => (bool)this["Status"];
        }

        public class BoxTreeDataTable : SmsTable<BoxTreeRow>
        {
            /// <summary>
            /// ParentID links boxes into a tree by ID. Both are ints.
            /// </summary>
            public BoxTreeDataTable() : base("BoxTree", ("ID", typeof(int)), ("ParentID", typeof(int)), ("Code", typeof(string)), ("Name", typeof(string)), ("ST", typeof(bool)), ("Description", typeof(string)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BoxTreeRow(builder);
        }

        public class BoxTreeRow : DataRow
        {
            internal BoxTreeRow(DataRowBuilder rb) : base(rb)
            {
            }
            public int ID => (int)this["ID"];
            /// <summary>
            /// There is no null check here, so a row with DBNull in ParentID throws when ParentID
            /// is read.
            /// </summary>
            public int ParentID => (int)this["ParentID"];
            public string Code => (string)this["Code"];
            public string Name => (string)this["Name"];
            public bool ST => (bool)this["ST"];
            public string Description => (string)this["Description"];
        }

        /// <summary>The inbox (SMSInbox): the web SMS reader (SMSWeb) fills its rows field by field.</summary>
        public class SMSInboxDataTable : SmsTable<SMSInboxRow>
        {
            /// <summary>
            /// The inbox has the SMSDelete columns without BoxType, DeleteDateM and DeleteDateSH.
            /// Its row class has setters, so rows can be filled in code.
            /// </summary>
            public SMSInboxDataTable() : base("SMSInbox", ("ID", typeof(int)), ("Message", typeof(string)), ("Number", typeof(string)), ("FixMessage", typeof(string)), ("DateM", typeof(DateTime)), ("DateSH", typeof(string)), ("CustomerID", typeof(int)), ("CustomerName", typeof(string)), ("RStr1", typeof(string)), ("RStr2", typeof(string)), ("RStr3", typeof(string)), ("RStr4", typeof(string)), ("RStr5", typeof(string)), ("ST", typeof(bool)))
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSInboxRow(builder);
        }

        public class SMSInboxRow : DataRow
        {
            internal SMSInboxRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// Each setter writes into the row by column name. The value must convert to the
            /// column's type, or DataRow throws.
            /// </summary>
            public int ID
            {
                get => (int)this["ID"];
                set => this["ID"] = value;
            }

            public string Message
            {
                get => (string)this["Message"];
                set => this["Message"] = value;
            }

            public string Number
            {
                get => (string)this["Number"];
                set => this["Number"] = value;
            }

            public string FixMessage
            {
                get => (string)this["FixMessage"];
                set => this["FixMessage"] = value;
            }

            public DateTime DateM
            {
                get => (DateTime)this["DateM"];
                set => this["DateM"] = value;
            }

            public string DateSH
            {
                get => (string)this["DateSH"];
                set => this["DateSH"] = value;
            }

            /// <summary>
            /// On a new row, a column never set holds DBNull. For example, reading CustomerID
            /// before it is assigned throws InvalidCastException.
            /// </summary>
            public int CustomerID
            {
                get => (int)this["CustomerID"];
                set => this["CustomerID"] = value;
            }

            public string CustomerName
            {
                get => (string)this["CustomerName"];
                set => this["CustomerName"] = value;
            }

            public string RStr1
            {
                get => (string)this["RStr1"];
                set => this["RStr1"] = value;
            }

            public string RStr2
            {
                get => (string)this["RStr2"];
                set => this["RStr2"] = value;
            }

            public string RStr3
            {
                get => (string)this["RStr3"];
                set => this["RStr3"] = value;
            }

            public string RStr4
            {
                get => (string)this["RStr4"];
                set => this["RStr4"] = value;
            }

            public string RStr5
            {
                get => (string)this["RStr5"];
                set => this["RStr5"] = value;
            }

            /// <summary>
            /// ST, like the other getters, casts straight to bool, so set it before reading it on a
            /// new row.
            /// </summary>
            public bool ST
            {
                get => (bool)this["ST"];
                set => this["ST"] = value;
            }
        }
    }
}
