using System.Data;

namespace CheckSettings
{
    /// <summary>
    /// The tables of the cheque printer's database (Checkprint.mdb, opened by Connection) that its print path reads:
    /// L2F, the Persian label (FName) of each English table or column name (LName).
    /// </summary>
    public class DS : DataSet
    {
        public DS()
        {
            DataSetName = "DS";
            L2F = new L2FDataTable();
            Tables.Add(L2F);
        }

        public L2FDataTable L2F { get; }

        public class L2FDataTable : DataTable
        {
            public L2FDataTable() : base("L2F")
            {
                Columns.Add("LName", typeof(string));
                Columns.Add("FName", typeof(string));
            }

            public int Count => Rows.Count;
        }
    }
}
