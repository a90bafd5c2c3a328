/*
 * Holds one page visit record and stores it through the sp_Site_PageVisit_Save stored procedure on
 * a connection it opens itself. Every string property setter passes its value through
 * PacketParser.Text.FixString before storing it. DateSH is derived from DateM when read, so the
 * date text sent to the database follows whatever DateM holds at save time. Unlike the sync log
 * writer, Save logs errors and then rethrows them.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using BridaDor.bussiness;
using PacketParser.Entities;

namespace BridaDor.bussiness
{
    [Serializable]
    public class Site_PageVisit
    {
        /// <summary>
        /// Starts at 0 and is changed only by Save, because the ID setter discards the assigned
        /// value.
        /// </summary>
        private Int32 _ID = 0;
        private Int16 _DepID = 0;
        private String _Url = "";
        private String _IP = "";
        /// <summary>
        /// Defaults to the time the object is constructed, so a visit saved without setting DateM
        /// records its creation time rather than its save time.
        /// </summary>
        private DateTime _DateM = DateTime.Now;
        private String _Host = "";
        private String _FromUrl = "";
        private String _Parameters = "";


        public Site_PageVisit()
        { }
        public Int32 ID
        {
            get
            {
                return _ID;
            }
            set
            {
            }
        }

        public Int16 DepID
        {
            get
            {
                return _DepID;
            }
            set
            {
                _DepID = value;
            }
        }

        public String Url
        {
            get
            {
                return _Url;
            }
            set
            {
                _Url = PacketParser.Text.FixString(value);
            }
        }

        public String Ip
        {
            get
            {
                return _IP;
            }
            set
            {
                _IP = PacketParser.Text.FixString(value);
            }
        }

        public String fromUrl
        {
            get
            {
                return _FromUrl;
            }
            set
            {
                _FromUrl = PacketParser.Text.FixString(value);
            }
        }

        public String Host
        {
            get
            {
                return _Host;
            }
            set
            {
                _Host = PacketParser.Text.FixString(value);
            }
        }

        public DateTime DateM
        {
            get
            {
                return _DateM;
            }
            set
            {
                _DateM = value;
            }
        }

        /// <summary>
        /// Computed from DateM on each read and never stored, so changing DateM changes it too.
        /// </summary>
        public String DateSH
        {
            get
            {
                return PacketParser.Calendar.MiladiToShamsi(DateM);
            }
        }

        public String Parameters
        {
            get
            {
                return _Parameters;
            }
            set
            {
                _Parameters = PacketParser.Text.FixString(value);
            }
        }

        /// <summary>
        /// The monitor is created outside the try and disposed in finally, so it is released
        /// whether the insert succeeds or throws. Errors are logged, then rethrown to the caller.
        /// </summary>
        public Int32 Save()
        {
            PacketParser.Entities.JaegerMonitor jaeger = new PacketParser.Entities.JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Site_PageVisit_Save]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepID);
                    cmd.Parameters.AddWithValue("@Url", Url);
                    cmd.Parameters.AddWithValue("@Ip", Ip);
                    cmd.Parameters.AddWithValue("@DateM", DateM);
                    cmd.Parameters.AddWithValue("@DateSH", DateSH);
                    cmd.Parameters.AddWithValue("@Host", Host);
                    cmd.Parameters.AddWithValue("@fromUrl", fromUrl);
                    cmd.Parameters.AddWithValue("@Parameters", Parameters);
                    cn.Open();
                    // _ID takes the value ExecuteNonQuery returns, and Save hands that value back
                    // through ID.
                    _ID = Convert.ToInt32(cmd.ExecuteNonQuery());
                }
                return ID;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            finally
            {
                jaeger.Dispose();
            }
        }
    }
}
