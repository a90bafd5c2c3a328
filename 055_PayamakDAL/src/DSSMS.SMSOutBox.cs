using System;
using System.Data;

namespace PayamakDAL
{
    /// <summary>
    /// The SMSOutBox table of the typed DataSet (the messages waiting to be sent), with the columns DAL._SMSOutBox's
    /// procedures take and Business.SmsOutBox reads.
    /// </summary>
    public partial class DSSMS
    {
        private void AddOutBoxTable() => Tables.Add(new SMSOutBoxDataTable());

        public SMSOutBoxDataTable SMSOutBox => (SMSOutBoxDataTable)Tables["SMSOutBox"];

        public class SMSOutBoxDataTable : DataTable
        {
            public SMSOutBoxDataTable() : base("SMSOutBox")
            {
                Columns.Add("ID", typeof(int));
                foreach (var name in new[] { "Message", "Number", "FixMessage", "DateSH", "CustomerName", "RStr1", "RStr2", "RStr3", "RStr4", "RStr5", "ScadulingDateSH", "SenderNumber" })
                    Columns.Add(name, typeof(string));
                Columns.Add("DateM", typeof(DateTime));
                Columns.Add("SchadulingDateM", typeof(DateTime));
                Columns.Add("SchadulingType", typeof(short));
                Columns.Add("Priority", typeof(short));
                foreach (var name in new[] { "CustomerID", "DraftID", "SentBoxID", "DeletedItemsID", "RefrencedID", "AccountID" })
                    Columns.Add(name, typeof(int));
                Columns.Add("ST", typeof(bool));
            }

            public SMSOutBoxRow this[int index] => (SMSOutBoxRow)Rows[index];

            protected override Type GetRowType() => typeof(SMSOutBoxRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SMSOutBoxRow(builder);
        }

        public class SMSOutBoxRow : DataRow
        {
            internal SMSOutBoxRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int ID => (int)this["ID"];
            public string Message => (string)this["Message"];
            public string Number => (string)this["Number"];
            public DateTime DateM => (DateTime)this["DateM"];
            public string RStr2 => (string)this["RStr2"];
            public string RStr3 => (string)this["RStr3"];
            public string RStr4 => (string)this["RStr4"];
            public string RStr5 => (string)this["RStr5"];
            public DateTime SchadulingDateM => (DateTime)this["SchadulingDateM"];
            public short SchadulingType => (short)this["SchadulingType"];
            public short Priority => (short)this["Priority"];
            public int DraftID => (int)this["DraftID"];
            public int SentBoxID => (int)this["SentBoxID"];
            public int DeletedItemsID => (int)this["DeletedItemsID"];
            public bool ST => (bool)this["ST"];
            public string SenderNumber => (string)this["SenderNumber"];
            public int RefrencedID => (int)this["RefrencedID"];
            public int AccountID => (int)this["AccountID"];

            public bool IsRStr2Null() => IsNull("RStr2");
            public bool IsRStr3Null() => IsNull("RStr3");
            public bool IsRStr4Null() => IsNull("RStr4");
            public bool IsRStr5Null() => IsNull("RStr5");
            public bool IsSchadulingDateMNull() => IsNull("SchadulingDateM");
            public bool IsDraftIDNull() => IsNull("DraftID");
            public bool IsSentBoxIDNull() => IsNull("SentBoxID");
            public bool IsDeletedItemsIDNull() => IsNull("DeletedItemsID");
            public bool IsSenderNumberNull() => IsNull("SenderNumber");
            public bool IsRefrencedIDNull() => IsNull("RefrencedID");
        }
    }
}
