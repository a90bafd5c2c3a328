/*
 * Defines the phone-book tables of the DSSMS typed DataSet. Each table class declares its columns
 * in its constructor and keeps the DataColumn objects, and the row classes read values through
 * those stored columns. AddPhoneBookTables, run by the DSSMS constructor, puts the four tables
 * into the set, and the DSSMS properties find them again by name. The NewRowFromBuilder overrides
 * make DataTable build typed rows, which is why the indexers can cast Rows[index] to the row
 * class.
 */
using System;
using System.Data;

namespace PayamakDAL
{
    /// <summary>
    /// The phone-book tables of the typed DataSet: PhoneBook_Title (the titles a contact's name starts with),
    /// PhoneBook_Group (the contact groups tree), BlackList and NewBlackList (numbers no message goes to), with the
    /// columns DAL._PhoneBook_Group, DAL.PhoneBook_Title, DAL._BlackList and DAL.NewBlackList fill and the Business classes read.
    /// (DSSMS.Designer.cs, the generated fragment, holds the PhoneBook_Title row class and the group row's Byte3/Byte4 members.)
    /// </summary>
    public partial class DSSMS
    {
        /// <summary>
        /// The names given to each table's base constructor are the keys the properties below look
        /// up. If a table is renamed in one place but not the other, the property finds no table
        /// and returns null.
        /// </summary>
        private void AddPhoneBookTables()
        {
            Tables.Add(new PhoneBook_TitleDataTable());
            Tables.Add(new PhoneBook_GroupDataTable());
            Tables.Add(new BlackListDataTable());
            Tables.Add(new NewBlackListDataTable());
        }

        /// <summary>
        /// Each property looks its table up by name on every call and casts it. A table of that
        /// name that is not the typed class makes the cast throw.
        /// </summary>
        public PhoneBook_TitleDataTable PhoneBook_Title => (PhoneBook_TitleDataTable)Tables["PhoneBook_Title"];
        public PhoneBook_GroupDataTable PhoneBook_Group => (PhoneBook_GroupDataTable)Tables["PhoneBook_Group"];
        public BlackListDataTable BlackList => (BlackListDataTable)Tables["BlackList"];
        public NewBlackListDataTable NewBlackList => (NewBlackListDataTable)Tables["NewBlackList"];

        public class PhoneBook_TitleDataTable : DataTable
        {
            public PhoneBook_TitleDataTable() : base("PhoneBook_Title")
            {
                // Column names must match the names in the stored procedure's result.
                // DataAdapter.Fill maps result columns by name, so a mismatched name adds a new
                // untyped column instead of filling this one.
                IDColumn = Columns.Add("ID", typeof(short));
                NameColumn = Columns.Add("Name", typeof(string));
                STColumn = Columns.Add("ST", typeof(bool));
                Field1Column = Columns.Add("Field1", typeof(string));
                Field2Column = Columns.Add("Field2", typeof(string));
                Field3Column = Columns.Add("Field3", typeof(string));
                Field4Column = Columns.Add("Field4", typeof(string));
                Field5Column = Columns.Add("Field5", typeof(string));
            }

            public DataColumn IDColumn { get; }
            public DataColumn NameColumn { get; }
            public DataColumn STColumn { get; }
            public DataColumn Field1Column { get; }
            public DataColumn Field2Column { get; }
            public DataColumn Field3Column { get; }
            public DataColumn Field4Column { get; }
            public DataColumn Field5Column { get; }

            /// <summary>
            /// The cast holds because NewRowFromBuilder below makes the rows this table creates
            /// PhoneBook_TitleRow objects. An index outside Rows throws.
            /// </summary>
            public PhoneBook_TitleRow this[int index] => (PhoneBook_TitleRow)Rows[index];

            /// <summary>
            /// DataTable calls NewRowFromBuilder whenever it creates a row, including the rows
            /// DataAdapter.Fill adds. GetRowType reports the same row class.
            /// </summary>
            protected override Type GetRowType() => typeof(PhoneBook_TitleRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PhoneBook_TitleRow(builder);
        }

        public class PhoneBook_GroupDataTable : DataTable
        {
            public PhoneBook_GroupDataTable() : base("PhoneBook_Group")
            {
                IDColumn = Columns.Add("ID", typeof(short));
                NameColumn = Columns.Add("Name", typeof(string));
                // ParentID is an int while the group ID is a short. It is the only group column
                // with a null check on the row, IsParentIDNull.
                ParentIDColumn = Columns.Add("ParentID", typeof(int));
                LevelColumn = Columns.Add("Level", typeof(short));
                SubGroupsColumn = Columns.Add("SubGroups", typeof(short));
                // The column keeps the spelling SubPhooneBooks, and the procedure's result must
                // use that same spelling for Fill to reach it.
                SubPhooneBooksColumn = Columns.Add("SubPhooneBooks", typeof(int));
                STColumn = Columns.Add("ST", typeof(bool));
                CodeColumn = Columns.Add("Code", typeof(string));
                // Byte3 and Byte4 get columns here, but PhoneBook_GroupRow below has no getter for
                // either of them.
                Byte3Column = Columns.Add("Byte3", typeof(byte));
                Byte4Column = Columns.Add("Byte4", typeof(byte));
            }

            public DataColumn IDColumn { get; }
            public DataColumn NameColumn { get; }
            public DataColumn ParentIDColumn { get; }
            public DataColumn LevelColumn { get; }
            public DataColumn SubGroupsColumn { get; }
            public DataColumn SubPhooneBooksColumn { get; }
            public DataColumn STColumn { get; }
            public DataColumn CodeColumn { get; }
            public DataColumn Byte3Column { get; }
            public DataColumn Byte4Column { get; }

            public PhoneBook_GroupRow this[int index] => (PhoneBook_GroupRow)Rows[index];

            protected override Type GetRowType() => typeof(PhoneBook_GroupRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PhoneBook_GroupRow(builder);
        }

        public partial class PhoneBook_GroupRow : DataRow
        {
            /// <summary>
            /// This field holds the row's own table, cast once, so the getters can index by
            /// DataColumn instead of by name.
            /// </summary>
            private readonly PhoneBook_GroupDataTable tablePhoneBook_Group;

            internal PhoneBook_GroupRow(DataRowBuilder rb) : base(rb)
            {
                // The base constructor has already attached the row to its table, so Table is set
                // when this cast runs.
                tablePhoneBook_Group = (PhoneBook_GroupDataTable)Table;
            }

            /// <summary>
            /// The getters cast the stored object straight to the column type, so a DBNull value
            /// throws InvalidCastException. For example, a root group with no parent throws on
            /// ParentID unless IsParentIDNull is checked first.
            /// </summary>
            public short ID => (short)this[tablePhoneBook_Group.IDColumn];
            public string Name => (string)this[tablePhoneBook_Group.NameColumn];
            public int ParentID => (int)this[tablePhoneBook_Group.ParentIDColumn];
            public short Level => (short)this[tablePhoneBook_Group.LevelColumn];
            public short SubGroups => (short)this[tablePhoneBook_Group.SubGroupsColumn];
            public int SubPhooneBooks => (int)this[tablePhoneBook_Group.SubPhooneBooksColumn];
            public bool ST => (bool)this[tablePhoneBook_Group.STColumn];
            public string Code => (string)this[tablePhoneBook_Group.CodeColumn];

            public bool IsParentIDNull() => IsNull(tablePhoneBook_Group.ParentIDColumn);
        }

        public class BlackListDataTable : DataTable
        {
            public BlackListDataTable() : base("BlackList")
            {
                // BlackList's ID is an int, unlike the short IDs of the phone-book tables, and
                // BlackListRow has no getter for it.
                IDColumn = Columns.Add("ID", typeof(int));
                MobColumn = Columns.Add("Mob", typeof(string));
                DateMColumn = Columns.Add("DateM", typeof(DateTime));
                DescriptionColumn = Columns.Add("Description", typeof(string));
                RSTR1Column = Columns.Add("RSTR1", typeof(string));
            }

            public DataColumn IDColumn { get; }
            public DataColumn MobColumn { get; }
            public DataColumn DateMColumn { get; }
            public DataColumn DescriptionColumn { get; }
            public DataColumn RSTR1Column { get; }

            public BlackListRow this[int index] => (BlackListRow)Rows[index];

            protected override Type GetRowType() => typeof(BlackListRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new BlackListRow(builder);
        }

        public class BlackListRow : DataRow
        {
            private readonly BlackListDataTable table;

            internal BlackListRow(DataRowBuilder rb) : base(rb)
            {
                table = (BlackListDataTable)Table;
            }

            /// <summary>
            /// Mob, DateM and Description throw on DBNull. RSTR1 is the only column here with a
            /// null check.
            /// </summary>
            public string Mob => (string)this[table.MobColumn];
            public DateTime DateM => (DateTime)this[table.DateMColumn];
            public string Description => (string)this[table.DescriptionColumn];
            public string RSTR1 => (string)this[table.RSTR1Column];

            public bool IsRSTR1Null() => IsNull(table.RSTR1Column);
        }

        public class NewBlackListDataTable : DataTable
        {
            public NewBlackListDataTable() : base("NewBlackList")
            {
                // NewBlackList stores numbers as long, not as strings like BlackList.Mob. It has
                // no typed row class, so its rows are plain DataRow objects read through
                // MobColumn.
                MobColumn = Columns.Add("Mob", typeof(long));
            }

            public DataColumn MobColumn { get; }
        }
    }
}
