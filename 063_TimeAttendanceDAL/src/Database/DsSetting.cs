using System;
using System.Data;

namespace TimeAttendanceDAL.Database
{
    /// <summary>
    /// The program's settings data: the fiscal years (MaliYear), each a database on the SQL Server of
    /// JallaLio's Settings.ServerConnectionsString. ClsMaliYear keeps it in DsSetting.xml beside the program.
    /// </summary>
    public class DsSetting : DataSet
    {
        public DsSetting()
        {
            DataSetName = "DsSetting";
            MaliYear = new MaliYearDataTable();
            Tables.Add(MaliYear);
        }

        public MaliYearDataTable MaliYear { get; }

        /// <summary>One row a fiscal year: its number, title, whether it is active, and its database.</summary>
        public class MaliYearDataTable : DataTable
        {
            public MaliYearDataTable() : base("MaliYear")
            {
                var id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = 1;
                Columns.Add("Name", typeof(string));
                Columns.Add("st", typeof(bool)).DefaultValue = true;
                Columns.Add("DbName", typeof(string));
                PrimaryKey = new[] { id };
            }

            public int Count => Rows.Count;
        }
    }
}
