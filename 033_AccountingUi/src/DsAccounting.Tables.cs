/*
 * Builds the accounting dataset with six tables registered under fixed names, and defines a typed
 * table class and a typed row class for each of the five Bazaryab tables. Each typed table creates
 * its own row type, so rows from NewRow or from a fill come back as that row class. Each row reads
 * its columns through the table's column accessors. Row properties have only getters and throw
 * StrongTypingException on a database null, so callers test nullable columns before reading them.
 * For sp_Products_Discount this part holds the column fields, the change events and the
 * constructor.
 */
using System;
using System.Data;

namespace AccountingUi
{
    /// <summary>
    /// The typed dataset's construction and the parts its generated file (DsAccounting.Designer.cs) names and
    /// lacks: the discount table's columns, row and change-event types, and the marketer (Bazaryab) tables that
    /// the Bazaryab data classes fill from their stored procedures (each table under its procedure's table name).
    /// </summary>
    public partial class DsAccounting
    {
        /// <summary>
        /// One field per table, each assigned once in the constructor. The public properties below
        /// hand out these same instances.
        /// </summary>
        private sp_Products_DiscountDataTable tablesp_Products_Discount;
        private BazaryabSUPDataTable tableBazaryabSUP;
        private BazaryabMasirDataTable tableBazaryabMasir;
        private BazaryabNahiyeDataTable tableBazaryabNahiye;
        private BazaryabShahrDataTable tableBazaryabShahr;
        private BazaryabMantagheDataTable tableBazaryabMantaghe;

        public DsAccounting()
        {
            // BeginInit and EndInit bracket the table additions so the dataset treats them as a
            // single initialization.
            DataSetName = "DsAccounting";
            BeginInit();
            // Tables are added in a fixed order. DataSet.Tables can be indexed by position as well
            // as by name, so any Tables[n] lookup depends on this order.
            tablesp_Products_Discount = new sp_Products_DiscountDataTable();
            Tables.Add(tablesp_Products_Discount);
            tableBazaryabSUP = new BazaryabSUPDataTable();
            Tables.Add(tableBazaryabSUP);
            tableBazaryabMasir = new BazaryabMasirDataTable();
            Tables.Add(tableBazaryabMasir);
            tableBazaryabNahiye = new BazaryabNahiyeDataTable();
            Tables.Add(tableBazaryabNahiye);
            tableBazaryabShahr = new BazaryabShahrDataTable();
            Tables.Add(tableBazaryabShahr);
            tableBazaryabMantaghe = new BazaryabMantagheDataTable();
            Tables.Add(tableBazaryabMantaghe);
            EndInit();
        }

        /// <summary>
        /// Each property returns the table instance built in the constructor, so rows added through
        /// it belong to this dataset.
        /// </summary>
        public BazaryabSUPDataTable BazaryabSUP => tableBazaryabSUP;
        public BazaryabMasirDataTable BazaryabMasir => tableBazaryabMasir;
        public BazaryabNahiyeDataTable BazaryabNahiye => tableBazaryabNahiye;
        public BazaryabShahrDataTable BazaryabShahr => tableBazaryabShahr;
        public BazaryabMantagheDataTable BazaryabMantaghe => tableBazaryabMantaghe;

        /// <summary>
        /// Delegate signature shared by the four row change events of the discount table.
        /// </summary>
        public delegate void sp_Products_DiscountRowChangeEventHandler(object sender, sp_Products_DiscountRowChangeEvent e);

        public partial class sp_Products_DiscountDataTable
        {
            /// <summary>
            /// One field per column. The Sell fields come in parallel groups (plain,
            /// Percent_Kardex, Percent, SoodSell, QT, Percent_Saved, Kasr), with one member of each
            /// group for each index from 1 to 8.
            /// </summary>
            private DataColumn columnGuid;
            private DataColumn columnCode;
            private DataColumn columnname;
            private DataColumn columnGuidVahed;
            private DataColumn columnVahedName;
            private DataColumn columndescription;
            private DataColumn columnGuidGroup;
            private DataColumn columnKardexPrice;
            private DataColumn columnSell1;
            private DataColumn columnSell2;
            private DataColumn columnSell3;
            private DataColumn columnSell4;
            private DataColumn columnSell5;
            private DataColumn columnSell6;
            private DataColumn columnSell7;
            private DataColumn columnSell8;
            private DataColumn columnBPercent1;
            private DataColumn columnDiscountPercent;
            private DataColumn columnDiscount_Price;
            private DataColumn columnSell1Percent_Kardex;
            private DataColumn columnSell2Percent_Kardex;
            private DataColumn columnSell3Percent_Kardex;
            private DataColumn columnSell4Percent_Kardex;
            private DataColumn columnSell5Percent_Kardex;
            private DataColumn columnSell6Percent_Kardex;
            private DataColumn columnSell7Percent_Kardex;
            private DataColumn columnSell8Percent_Kardex;
            private DataColumn columnSell1Percent;
            private DataColumn columnSell2Percent;
            private DataColumn columnSell3Percent;
            private DataColumn columnSell4Percent;
            private DataColumn columnSell5Percent;
            private DataColumn columnSell6Percent;
            private DataColumn columnSell7Percent;
            private DataColumn columnSell8Percent;
            private DataColumn columnSoodSell1;
            private DataColumn columnSoodSell2;
            private DataColumn columnSoodSell3;
            private DataColumn columnSoodSell4;
            private DataColumn columnSoodSell5;
            private DataColumn columnSoodSell6;
            private DataColumn columnSoodSell7;
            private DataColumn columnSoodSell8;
            private DataColumn columnSell1QT;
            private DataColumn columnSell2QT;
            private DataColumn columnSell3QT;
            private DataColumn columnSell4QT;
            private DataColumn columnSell5QT;
            private DataColumn columnSell6QT;
            private DataColumn columnSell7QT;
            private DataColumn columnSell8QT;
            private DataColumn columnSell1Percent_Saved;
            private DataColumn columnSell2Percent_Saved;
            private DataColumn columnSell3Percent_Saved;
            private DataColumn columnSell4Percent_Saved;
            private DataColumn columnSell5Percent_Saved;
            private DataColumn columnSell6Percent_Saved;
            private DataColumn columnSell7Percent_Saved;
            private DataColumn columnSell8Percent_Saved;
            private DataColumn columnSell1Kasr;
            private DataColumn columnSell2Kasr;
            private DataColumn columnSell3Kasr;
            private DataColumn columnSell4Kasr;
            private DataColumn columnSell5Kasr;
            private DataColumn columnSell6Kasr;
            private DataColumn columnSell7Kasr;
            private DataColumn columnSell8Kasr;
            private DataColumn columnBPercent2;
            private DataColumn columnBPercent3;
            private DataColumn columnBPercent4;

            /// <summary>
            /// Handlers receive the typed row and its DataRowAction through
            /// sp_Products_DiscountRowChangeEvent.
            /// </summary>
            public event sp_Products_DiscountRowChangeEventHandler sp_Products_DiscountRowChanging;
            public event sp_Products_DiscountRowChangeEventHandler sp_Products_DiscountRowChanged;
            public event sp_Products_DiscountRowChangeEventHandler sp_Products_DiscountRowDeleting;
            public event sp_Products_DiscountRowChangeEventHandler sp_Products_DiscountRowDeleted;

            public sp_Products_DiscountDataTable()
            {
                // TableName is set before InitClass runs. InitClass runs between BeginInit and
                // EndInit so its setup is applied as one initialization.
                TableName = "sp_Products_Discount";
                BeginInit();
                InitClass();
                EndInit();
            }

        }

        /// <summary>
        /// Typed row for the discount table. It adds no typed properties here, so its columns are
        /// read through the DataRow indexer by name or by DataColumn.
        /// </summary>
        public class sp_Products_DiscountRow : DataRow
        {
            /// <summary>
            /// Internal constructor, so rows are built by the table through a DataRowBuilder and
            /// not by callers outside the assembly.
            /// </summary>
            internal sp_Products_DiscountRow(DataRowBuilder rb) : base(rb)
            {
            }
        }

        /// <summary>
        /// Event data carrying the affected row and its action, both fixed at construction and
        /// exposed through getter-only properties.
        /// </summary>
        public class sp_Products_DiscountRowChangeEvent : EventArgs
        {
            public sp_Products_DiscountRowChangeEvent(sp_Products_DiscountRow row, DataRowAction action)
            {
                Row = row;
                Action = action;
            }

            public sp_Products_DiscountRow Row { get; }
            public DataRowAction Action { get; }
        }

        /// <summary>
        /// Typed table whose columns are added in the constructor in a fixed order, so ordinals 0
        /// to 4 are ID, SUPID, BAZID, MantagheID and Description.
        /// </summary>
        public class BazaryabSUPDataTable : TypedTableBase<BazaryabSUPRow>
        {
            public BazaryabSUPDataTable()
            {
                TableName = "BazaryabSUP";
                // A new DataColumn allows DBNull by default, which is why every row getter checks
                // for it.
                Columns.Add(new DataColumn("ID", typeof(int)));
                Columns.Add(new DataColumn("SUPID", typeof(int)));
                Columns.Add(new DataColumn("BAZID", typeof(int)));
                Columns.Add(new DataColumn("MantagheID", typeof(int)));
                Columns.Add(new DataColumn("Description", typeof(string)));
            }

            /// <summary>
            /// Each accessor looks the column up by name on every call. Renaming a column in the
            /// constructor without changing its accessor makes the accessor return null.
            /// </summary>
            public DataColumn IDColumn => Columns["ID"];
            public DataColumn SUPIDColumn => Columns["SUPID"];
            public DataColumn BAZIDColumn => Columns["BAZID"];
            public DataColumn MantagheIDColumn => Columns["MantagheID"];
            public DataColumn DescriptionColumn => Columns["Description"];

            /// <summary>
            /// The cast holds because NewRowFromBuilder below creates every row of this table as a
            /// BazaryabSUPRow.
            /// </summary>
            public BazaryabSUPRow this[int index] => (BazaryabSUPRow)Rows[index];

            /// <summary>
            /// DataTable calls this when the table is cloned or copied, so the copy is again a
            /// BazaryabSUPDataTable.
            /// </summary>
            protected override DataTable CreateInstance() => new BazaryabSUPDataTable();

            protected override Type GetRowType() => typeof(BazaryabSUPRow);

            /// <summary>
            /// Called by NewRow and when rows are loaded, so each row of this table is a
            /// BazaryabSUPRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BazaryabSUPRow(builder);
        }

        public class BazaryabSUPRow : DataRow
        {
            /// <summary>
            /// Cached once at construction so the getters reach the column accessors without
            /// casting Table each time.
            /// </summary>
            private readonly BazaryabSUPDataTable tableBazaryabSUP;

            internal BazaryabSUPRow(DataRowBuilder rb) : base(rb)
            {
                // The cast holds when the row is built by BazaryabSUPDataTable.NewRowFromBuilder.
                tableBazaryabSUP = (BazaryabSUPDataTable)Table;
            }

            public int ID
            {
                get
                {
                    // DBNull throws StrongTypingException rather than yielding 0. A non-null value
                    // is unboxed with (int), which works because the column was declared
                    // typeof(int) and DataTable stores values in that type.
                    var value = this[tableBazaryabSUP.IDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'ID' in table 'BazaryabSUP' is DBNull.", null);
                    return (int)value;
                }
            }

            public int SUPID
            {
                get
                {
                    // Same rule as ID: a missing SUPID throws. Test IsNull(SUPIDColumn) first when
                    // a row may lack one.
                    var value = this[tableBazaryabSUP.SUPIDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'SUPID' in table 'BazaryabSUP' is DBNull.", null);
                    return (int)value;
                }
            }

            public int BAZID
            {
                get
                {
                    var value = this[tableBazaryabSUP.BAZIDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'BAZID' in table 'BazaryabSUP' is DBNull.", null);
                    return (int)value;
                }
            }

            public int MantagheID
            {
                get
                {
                    // The int columns have no Is…Null helper. IsNull(MantagheIDColumn) answers the
                    // same question before this getter is read.
                    var value = this[tableBazaryabSUP.MantagheIDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'MantagheID' in table 'BazaryabSUP' is DBNull.", null);
                    return (int)value;
                }
            }

            /// <summary>
            /// Read IsDescriptionNull first; Description is the one column of this table given such
            /// a helper.
            /// </summary>
            public string Description
            {
                get
                {
                    var value = this[tableBazaryabSUP.DescriptionColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Description' in table 'BazaryabSUP' is DBNull.", null);
                    return (string)value;
                }
            }

            /// <summary>
            /// Wraps DataRow.IsNull with the cached column. Description can be read without an
            /// exception only when this returns false.
            /// </summary>
            public bool IsDescriptionNull() => IsNull(tableBazaryabSUP.DescriptionColumn);
        }

        /// <summary>
        /// Same typed-table pattern as BazaryabSUP, with six columns in ordinal order: ID, IDShahr,
        /// IDNahiye, Asli, Faree and Description.
        /// </summary>
        public class BazaryabMasirDataTable : TypedTableBase<BazaryabMasirRow>
        {
            public BazaryabMasirDataTable()
            {
                TableName = "BazaryabMasir";
                Columns.Add(new DataColumn("ID", typeof(int)));
                Columns.Add(new DataColumn("IDShahr", typeof(int)));
                Columns.Add(new DataColumn("IDNahiye", typeof(int)));
                Columns.Add(new DataColumn("Asli", typeof(string)));
                Columns.Add(new DataColumn("Faree", typeof(string)));
                Columns.Add(new DataColumn("Description", typeof(string)));
            }

            public DataColumn IDColumn => Columns["ID"];
            public DataColumn IDShahrColumn => Columns["IDShahr"];
            public DataColumn IDNahiyeColumn => Columns["IDNahiye"];
            public DataColumn AsliColumn => Columns["Asli"];
            public DataColumn FareeColumn => Columns["Faree"];
            public DataColumn DescriptionColumn => Columns["Description"];

            /// <summary>
            /// The cast holds since NewRowFromBuilder below builds a BazaryabMasirRow for every
            /// row.
            /// </summary>
            public BazaryabMasirRow this[int index] => (BazaryabMasirRow)Rows[index];

            protected override DataTable CreateInstance() => new BazaryabMasirDataTable();

            protected override Type GetRowType() => typeof(BazaryabMasirRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BazaryabMasirRow(builder);
        }

        /// <summary>
        /// This row type has no Is…Null helpers, so call IsNull with the table's column accessor
        /// before reading a column that may be empty.
        /// </summary>
        public class BazaryabMasirRow : DataRow
        {
            private readonly BazaryabMasirDataTable tableBazaryabMasir;

            internal BazaryabMasirRow(DataRowBuilder rb) : base(rb)
            {
                tableBazaryabMasir = (BazaryabMasirDataTable)Table;
            }

            public int ID
            {
                get
                {
                    // A DBNull value throws StrongTypingException, whose message names the column
                    // and the table.
                    var value = this[tableBazaryabMasir.IDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'ID' in table 'BazaryabMasir' is DBNull.", null);
                    return (int)value;
                }
            }

            public int IDShahr
            {
                get
                {
                    // IDShahr and IDNahiye follow the same rule as ID: an empty value throws
                    // instead of returning 0.
                    var value = this[tableBazaryabMasir.IDShahrColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'IDShahr' in table 'BazaryabMasir' is DBNull.", null);
                    return (int)value;
                }
            }

            public int IDNahiye
            {
                get
                {
                    var value = this[tableBazaryabMasir.IDNahiyeColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'IDNahiye' in table 'BazaryabMasir' is DBNull.", null);
                    return (int)value;
                }
            }

            public string Asli
            {
                get
                {
                    // The string columns return the stored text unchanged, and DBNull still throws
                    // rather than returning null or an empty string.
                    var value = this[tableBazaryabMasir.AsliColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Asli' in table 'BazaryabMasir' is DBNull.", null);
                    return (string)value;
                }
            }

            public string Faree
            {
                get
                {
                    var value = this[tableBazaryabMasir.FareeColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Faree' in table 'BazaryabMasir' is DBNull.", null);
                    return (string)value;
                }
            }

            public string Description
            {
                get
                {
                    var value = this[tableBazaryabMasir.DescriptionColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Description' in table 'BazaryabMasir' is DBNull.", null);
                    return (string)value;
                }
            }
        }

        /// <summary>
        /// Two-column table (ID, Name) with the same typed-table pattern. BazaryabShahr below has
        /// an identical shape.
        /// </summary>
        public class BazaryabNahiyeDataTable : TypedTableBase<BazaryabNahiyeRow>
        {
            public BazaryabNahiyeDataTable()
            {
                TableName = "BazaryabNahiye";
                Columns.Add(new DataColumn("ID", typeof(int)));
                Columns.Add(new DataColumn("Name", typeof(string)));
            }

            public DataColumn IDColumn => Columns["ID"];
            public DataColumn NameColumn => Columns["Name"];

            public BazaryabNahiyeRow this[int index] => (BazaryabNahiyeRow)Rows[index];

            protected override DataTable CreateInstance() => new BazaryabNahiyeDataTable();

            protected override Type GetRowType() => typeof(BazaryabNahiyeRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BazaryabNahiyeRow(builder);
        }

        /// <summary>
        /// Name throws on DBNull and there is no IsNameNull, so test IsNull(NameColumn) when Name
        /// may be missing.
        /// </summary>
        public class BazaryabNahiyeRow : DataRow
        {
            private readonly BazaryabNahiyeDataTable tableBazaryabNahiye;

            internal BazaryabNahiyeRow(DataRowBuilder rb) : base(rb)
            {
                // The cast holds when BazaryabNahiyeDataTable.NewRowFromBuilder creates the row.
                tableBazaryabNahiye = (BazaryabNahiyeDataTable)Table;
            }

            public int ID
            {
                get
                {
                    var value = this[tableBazaryabNahiye.IDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'ID' in table 'BazaryabNahiye' is DBNull.", null);
                    return (int)value;
                }
            }

            public string Name
            {
                get
                {
                    var value = this[tableBazaryabNahiye.NameColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Name' in table 'BazaryabNahiye' is DBNull.", null);
                    return (string)value;
                }
            }
        }

        /// <summary>
        /// Same columns as BazaryabNahiye but a distinct type, so a row of one table cannot be cast
        /// to the other's row type.
        /// </summary>
        public class BazaryabShahrDataTable : TypedTableBase<BazaryabShahrRow>
        {
            public BazaryabShahrDataTable()
            {
                TableName = "BazaryabShahr";
                Columns.Add(new DataColumn("ID", typeof(int)));
                Columns.Add(new DataColumn("Name", typeof(string)));
            }

            public DataColumn IDColumn => Columns["ID"];
            public DataColumn NameColumn => Columns["Name"];

            public BazaryabShahrRow this[int index] => (BazaryabShahrRow)Rows[index];

            protected override DataTable CreateInstance() => new BazaryabShahrDataTable();

            protected override Type GetRowType() => typeof(BazaryabShahrRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BazaryabShahrRow(builder);
        }

        /// <summary>
        /// Row type for BazaryabShahr. The table reference is cached once, and each getter reads
        /// through the table's column accessors.
        /// </summary>
        public class BazaryabShahrRow : DataRow
        {
            private readonly BazaryabShahrDataTable tableBazaryabShahr;

            internal BazaryabShahrRow(DataRowBuilder rb) : base(rb)
            {
                tableBazaryabShahr = (BazaryabShahrDataTable)Table;
            }

            public int ID
            {
                get
                {
                    var value = this[tableBazaryabShahr.IDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'ID' in table 'BazaryabShahr' is DBNull.", null);
                    return (int)value;
                }
            }

            public string Name
            {
                get
                {
                    // An empty Name throws StrongTypingException, so check IsNull(NameColumn)
                    // first when it may be unset.
                    var value = this[tableBazaryabShahr.NameColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Name' in table 'BazaryabShahr' is DBNull.", null);
                    return (string)value;
                }
            }
        }

        /// <summary>
        /// Three columns in ordinal order: ID, Name and Description.
        /// </summary>
        public class BazaryabMantagheDataTable : TypedTableBase<BazaryabMantagheRow>
        {
            public BazaryabMantagheDataTable()
            {
                TableName = "BazaryabMantaghe";
                Columns.Add(new DataColumn("ID", typeof(int)));
                Columns.Add(new DataColumn("Name", typeof(string)));
                Columns.Add(new DataColumn("Description", typeof(string)));
            }

            public DataColumn IDColumn => Columns["ID"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn DescriptionColumn => Columns["Description"];

            public BazaryabMantagheRow this[int index] => (BazaryabMantagheRow)Rows[index];

            protected override DataTable CreateInstance() => new BazaryabMantagheDataTable();

            protected override Type GetRowType() => typeof(BazaryabMantagheRow);

            /// <summary>
            /// Creates a BazaryabMantagheRow for NewRow and for loaded rows, which the indexer's
            /// cast relies on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BazaryabMantagheRow(builder);
        }

        /// <summary>
        /// Typed view of a BazaryabMantaghe row with getters only. Values are written through the
        /// DataRow indexer or by a fill.
        /// </summary>
        public class BazaryabMantagheRow : DataRow
        {
            private readonly BazaryabMantagheDataTable tableBazaryabMantaghe;

            internal BazaryabMantagheRow(DataRowBuilder rb) : base(rb)
            {
                tableBazaryabMantaghe = (BazaryabMantagheDataTable)Table;
            }

            public int ID
            {
                get
                {
                    // An ID holding DBNull throws rather than reading as 0.
                    var value = this[tableBazaryabMantaghe.IDColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'ID' in table 'BazaryabMantaghe' is DBNull.", null);
                    return (int)value;
                }
            }

            public string Name
            {
                get
                {
                    var value = this[tableBazaryabMantaghe.NameColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Name' in table 'BazaryabMantaghe' is DBNull.", null);
                    return (string)value;
                }
            }

            /// <summary>
            /// Description throws on DBNull. IsDescriptionNull below tells whether it can be read.
            /// </summary>
            public string Description
            {
                get
                {
                    var value = this[tableBazaryabMantaghe.DescriptionColumn];
                    if (value is DBNull)
                        throw new StrongTypingException("The value for column 'Description' in table 'BazaryabMantaghe' is DBNull.", null);
                    return (string)value;
                }
            }

            /// <summary>
            /// Uses the cached table's Description column, so it gives the same answer as
            /// IsNull(DescriptionColumn).
            /// </summary>
            public bool IsDescriptionNull() => IsNull(tableBazaryabMantaghe.DescriptionColumn);
        }
    }
}
