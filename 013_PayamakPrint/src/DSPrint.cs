using System.Data;

namespace PayamakPrint
{
    /// <summary>
    /// The print DataSet: its table L2F (the English column names LName and their Persian titles FName) that EN2FA fills
    /// from sp_L2F_SelectAll and looks names up in. No generated file holds it.
    /// </summary>
    public class DSPrint : DataSet
    {
        public DSPrint()
        {
            Tables.Add(new L2FDataTable());
        }

        public L2FDataTable L2F => (L2FDataTable)Tables["L2F"];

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
