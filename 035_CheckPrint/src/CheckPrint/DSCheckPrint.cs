/*
 * Defines a typed DataSet with two tables, CheckTemplate and DarVajhe, each with its own typed row
 * class. Each table overrides the row-factory hooks so that rows created through the base classes
 * come out as the typed rows. The row properties turn DBNull into empty strings or null when read.
 */
using System;
using System.Data;

namespace CheckPrint;

/// <summary>
/// The cheque printer's own data, kept by DAL in the data file beside the program: the cheque templates (number, name,
/// layout, picture of the cheque leaf) and the payees typed before (offered again when a cheque is printed).
/// </summary>
public class DSCheckPrint : DataSet
{
    public DSCheckPrint()
    {
        DataSetName = "DSCheckPrint";
        CheckTemplate = new CheckTemplateDataTable();
        DarVajhe = new DarVajheDataTable();
        Tables.Add(CheckTemplate);
        Tables.Add(DarVajhe);
    }

    public CheckTemplateDataTable CheckTemplate { get; }

    public DarVajheDataTable DarVajhe { get; }

    public class CheckTemplateDataTable : TypedTableBase<CheckTemplateRow>
    {
        public CheckTemplateDataTable() : base()
        {
            TableName = "CheckTemplate";
            // The table generates ID as rows are added, starting at 1 and stepping by 1. ID is
            // also the primary key, so adding a row with an ID already present is rejected.
            var id = Columns.Add("ID", typeof(int));
            id.AutoIncrement = true;
            id.AutoIncrementSeed = 1;
            id.AutoIncrementStep = 1;
            Columns.Add("Name", typeof(string));
            Columns.Add("RPT", typeof(string));
            Columns.Add("Pic", typeof(byte[]));
            PrimaryKey = new[] { id };
        }

        public CheckTemplateRow this[int index] => (CheckTemplateRow)Rows[index];

        protected override Type GetRowType() => typeof(CheckTemplateRow);

        /// <summary>
        /// This hook makes NewRow and loading produce CheckTemplateRow, so the cast in the indexer
        /// and the typed enumeration succeed.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CheckTemplateRow(builder);

        /// <summary>
        /// CreateInstance lets Clone and Copy produce this typed table rather than a plain
        /// DataTable.
        /// </summary>
        protected override DataTable CreateInstance() => new CheckTemplateDataTable();
    }

    public class CheckTemplateRow : DataRow
    {
        internal CheckTemplateRow(DataRowBuilder builder) : base(builder)
        {
        }

        public int ID
        {
            get => (int)this["ID"];
            set => this["ID"] = value;
        }

        public string Name
        {
            // A DBNull value reads as an empty string, so callers never get null for Name or RPT.
            get => this["Name"] as string ?? "";
            set => this["Name"] = value;
        }

        public string RPT
        {
            get => this["RPT"] as string ?? "";
            set => this["RPT"] = value;
        }

        public byte[] Pic
        {
            // A DBNull picture reads as null, and the setter stores DBNull for null, so a missing
            // picture round-trips as null.
            get => this["Pic"] as byte[];
            set => this["Pic"] = (object)value ?? DBNull.Value;
        }
    }

    public class DarVajheDataTable : TypedTableBase<DarVajheRow>
    {
        public DarVajheDataTable() : base()
        {
            TableName = "DarVajhe";
            // The table has only a Name column and no key, so the same payee can be stored more
            // than once.
            Columns.Add("Name", typeof(string));
        }

        public DarVajheRow this[int index] => (DarVajheRow)Rows[index];

        protected override Type GetRowType() => typeof(DarVajheRow);

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DarVajheRow(builder);

        protected override DataTable CreateInstance() => new DarVajheDataTable();
    }

    public class DarVajheRow : DataRow
    {
        internal DarVajheRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string Name
        {
            get => this["Name"] as string ?? "";
            set => this["Name"] = value;
        }
    }
}
