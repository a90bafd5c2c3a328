/*
 * Holds the DSSMS constructor, which builds the whole typed DataSet by adding the settings table
 * first and then the phone-book and SMS tables. It also defines the SMS_ApplicationSetting table,
 * whose row class reads and writes Name, Val and UserID through the DataColumn objects the table
 * keeps.
 */
using System;
using System.Data;

namespace PayamakDAL
{
    /// <summary>
    /// The SMS_ApplicationSetting table of the typed DataSet (Name, Val, UserID), which
    /// DAL.SMS_ApplicationSetting fills and Business.ApplicationSetting reads.
    /// </summary>
    public partial class DSSMS : DataSet
    {
        public DSSMS()
        {
            // DataSet rejects two tables with the same name, so every table added here and in the
            // two helper methods needs a distinct name, or the constructor throws.
            Tables.Add(new SMS_ApplicationSettingDataTable());
            AddPhoneBookTables();
            AddSmsTables();
        }

        /// <summary>
        /// Returns null if no table with this name is in the set.
        /// </summary>
        public SMS_ApplicationSettingDataTable SMS_ApplicationSetting => (SMS_ApplicationSettingDataTable)Tables["SMS_ApplicationSetting"];

        public class SMS_ApplicationSettingDataTable : DataTable
        {
            public SMS_ApplicationSettingDataTable() : base("SMS_ApplicationSetting")
            {
                NameColumn = Columns.Add("Name", typeof(string));
                ValColumn = Columns.Add("Val", typeof(string));
                UserIDColumn = Columns.Add("UserID", typeof(int));
            }

            public DataColumn NameColumn { get; }
            public DataColumn ValColumn { get; }
            public DataColumn UserIDColumn { get; }

            public SMS_ApplicationSettingRow this[int index] => (SMS_ApplicationSettingRow)Rows[index];

            protected override Type GetRowType() => typeof(SMS_ApplicationSettingRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMS_ApplicationSettingRow(builder);
        }

        public class SMS_ApplicationSettingRow : DataRow
        {
            private readonly SMS_ApplicationSettingDataTable table;

            internal SMS_ApplicationSettingRow(DataRowBuilder rb) : base(rb)
            {
                table = (SMS_ApplicationSettingDataTable)Table;
            }

            public string Name
            {
                // Name and Val cast straight to string, so reading a row that holds DBNull in
                // either throws InvalidCastException.
                get => (string)this[table.NameColumn];
                set => this[table.NameColumn] = value;
            }

            public string Val
            {
                get => (string)this[table.ValColumn];
                set => this[table.ValColumn] = value;
            }

            public int UserID
            {
                // Reading UserID when it holds DBNull throws InvalidCastException. Call
                // IsUserIDNull first.
                get => (int)this[table.UserIDColumn];
                set => this[table.UserIDColumn] = value;
            }

            public bool IsUserIDNull() => IsNull(table.UserIDColumn);
        }
    }
}
