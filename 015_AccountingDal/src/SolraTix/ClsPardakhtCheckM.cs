/*
 * Holds one check-M link of a payment document: the sanad id, the check id, a description passed
 * through PacketParser.Text.FixString, a GUID and the transaction handed in. It makes no database
 * calls itself.
 */
using System;
using System.Data.SqlClient;
using PacketParser.Entities;
using Serilog;

namespace SolraTix
{
    public class ClsPardakhtCheckM
    {
        private int _IDSanad;
        private int _IDCheck;
        private System.String _DESCRIPTION;
        private int _ServerPC_ID;
        private Guid _GUID;
        private SqlTransaction _tr;

        public ClsPardakhtCheckM(int IDSanad, int IDCheck, System.String Desc, string GUID, SqlTransaction tr)
        {
            using (new JaegerMonitor(".ctor"))
            {
                try
                {
                    this.IDSanad = IDSanad;
                    this.IDCheck = IDCheck;
                    this.Description = Desc;
                    // A blank GUID string gets a fresh Guid and a non-blank one is parsed. A
                    // malformed or null string throws; the catch logs and swallows it, leaving
                    // Guid as Guid.Empty and the transaction unset.
                    if (GUID.Trim() != "")
                    {
                        _GUID = new Guid(GUID);
                    }
                    else
                    {
                        _GUID = Guid.NewGuid();
                    }
                    _tr = tr;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public int IDSanad { get => _IDSanad; set => _IDSanad = value; }
        public int ServerPC_ID => _ServerPC_ID;
        public int IDCheck { get => _IDCheck; set => _IDCheck = value; }
        public Guid Guid => _GUID;
        /// <summary>
        /// Every assignment, including the constructor's, goes through FixString.
        /// </summary>
        public string Description { get => _DESCRIPTION; set => _DESCRIPTION = PacketParser.Text.FixString(value); }
    }
}
