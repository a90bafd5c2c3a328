using System;
using System.Data;

namespace PayamakDAL
{
    /// <summary>
    /// The phone-book tables of the typed DataSet: PhoneBook_Title (the titles a contact's name starts with),
    /// PhoneBook_Group (the contact groups tree), BlackList and NewBlackList (numbers no message goes to), with the
    /// columns DAL._PhoneBook_Group, DAL.PhoneBook_Title, DAL._BlackList and DAL.NewBlackList fill and the Business classes read.
    /// (DSSMS.Designer.cs, left out of the build, holds another fragment of the two phone-book row classes.)
    /// </summary>
    public partial class DSSMS
    {
        private void AddPhoneBookTables()
        {
            Tables.Add(new PhoneBook_TitleDataTable());
            Tables.Add(new PhoneBook_GroupDataTable());
            Tables.Add(new BlackListDataTable());
            Tables.Add(new NewBlackListDataTable());
        }

        public PhoneBook_TitleDataTable PhoneBook_Title => (PhoneBook_TitleDataTable)Tables["PhoneBook_Title"];
        public PhoneBook_GroupDataTable PhoneBook_Group => (PhoneBook_GroupDataTable)Tables["PhoneBook_Group"];
        public BlackListDataTable BlackList => (BlackListDataTable)Tables["BlackList"];
        public NewBlackListDataTable NewBlackList => (NewBlackListDataTable)Tables["NewBlackList"];

        public class PhoneBook_TitleDataTable : DataTable
        {
            public PhoneBook_TitleDataTable() : base("PhoneBook_Title")
            {
                IDColumn = Columns.Add("ID", typeof(short));
                NameColumn = Columns.Add("Name", typeof(string));
                STColumn = Columns.Add("ST", typeof(bool));
            }

            public DataColumn IDColumn { get; }
            public DataColumn NameColumn { get; }
            public DataColumn STColumn { get; }

            public PhoneBook_TitleRow this[int index] => (PhoneBook_TitleRow)Rows[index];

            protected override Type GetRowType() => typeof(PhoneBook_TitleRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PhoneBook_TitleRow(builder);
        }

        public class PhoneBook_TitleRow : DataRow
        {
            private readonly PhoneBook_TitleDataTable table;

            internal PhoneBook_TitleRow(DataRowBuilder rb) : base(rb)
            {
                table = (PhoneBook_TitleDataTable)Table;
            }

            public short ID
            {
                get => (short)this[table.IDColumn];
                set => this[table.IDColumn] = value;
            }

            public string Name
            {
                get => (string)this[table.NameColumn];
                set => this[table.NameColumn] = value;
            }

            public bool ST
            {
                get => (bool)this[table.STColumn];
                set => this[table.STColumn] = value;
            }
        }

        public class PhoneBook_GroupDataTable : DataTable
        {
            public PhoneBook_GroupDataTable() : base("PhoneBook_Group")
            {
                IDColumn = Columns.Add("ID", typeof(short));
                NameColumn = Columns.Add("Name", typeof(string));
                ParentIDColumn = Columns.Add("ParentID", typeof(int));
                LevelColumn = Columns.Add("Level", typeof(short));
                SubGroupsColumn = Columns.Add("SubGroups", typeof(short));
                SubPhooneBooksColumn = Columns.Add("SubPhooneBooks", typeof(int));
                STColumn = Columns.Add("ST", typeof(bool));
                CodeColumn = Columns.Add("Code", typeof(string));
            }

            public DataColumn IDColumn { get; }
            public DataColumn NameColumn { get; }
            public DataColumn ParentIDColumn { get; }
            public DataColumn LevelColumn { get; }
            public DataColumn SubGroupsColumn { get; }
            public DataColumn SubPhooneBooksColumn { get; }
            public DataColumn STColumn { get; }
            public DataColumn CodeColumn { get; }

            public PhoneBook_GroupRow this[int index] => (PhoneBook_GroupRow)Rows[index];

            protected override Type GetRowType() => typeof(PhoneBook_GroupRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PhoneBook_GroupRow(builder);
        }

        public class PhoneBook_GroupRow : DataRow
        {
            private readonly PhoneBook_GroupDataTable table;

            internal PhoneBook_GroupRow(DataRowBuilder rb) : base(rb)
            {
                table = (PhoneBook_GroupDataTable)Table;
            }

            public short ID => (short)this[table.IDColumn];
            public string Name => (string)this[table.NameColumn];
            public int ParentID => (int)this[table.ParentIDColumn];
            public short Level => (short)this[table.LevelColumn];
            public short SubGroups => (short)this[table.SubGroupsColumn];
            public int SubPhooneBooks => (int)this[table.SubPhooneBooksColumn];
            public bool ST => (bool)this[table.STColumn];
            public string Code => (string)this[table.CodeColumn];

            public bool IsParentIDNull() => IsNull(table.ParentIDColumn);
        }

        public class BlackListDataTable : DataTable
        {
            public BlackListDataTable() : base("BlackList")
            {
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
                MobColumn = Columns.Add("Mob", typeof(long));
            }

            public DataColumn MobColumn { get; }
        }
    }
}
