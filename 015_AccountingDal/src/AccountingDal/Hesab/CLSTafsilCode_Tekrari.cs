/*
 * Loads the full result of the stored procedure sp_TafilCode_Takrari as a list of objects, one per
 * row. Each row carries a code, a name, account and level ids, and a minimum and maximum code. The
 * static list method opens the connection named by the context, reads every row and builds each
 * object through the reader constructor, which calls LoadData on the current row. Here Code is
 * held as text rather than a number.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace AccountingDal.Hesab
{
    public class CLSTafsilCode_Tekrari
    {
        #region Prop
        int _ID;
        public int ID { get { return _ID; } }
        short _HesabType;
        public short HType { set { _HesabType = value; } get { return _HesabType; } }
        int _HesabID;
        public int HID { set { _HesabID = value; } get { return _HesabID; } }
        string _Code = "";
        public string Code { set { _Code = value; } get { return _Code; } }
        string _Name = "";
        public string Name { set { _Name = value; } get { return _Name; } }
        int _TafsilLevelID;
        public int TafsilLevelID { set { _TafsilLevelID = value; } get { return _TafsilLevelID; } }
        string _CodeMin = "";
        public string CodeMin { set { _CodeMin = value; } get { return _CodeMin; } }
        string _CodeMax = "";
        public string CodeMax { set { _CodeMax = value; } get { return _CodeMax; } }
        #endregion

        #region Constructor

        public CLSTafsilCode_Tekrari()
        {

        }

        public CLSTafsilCode_Tekrari(SqlDataReader dr)
        {
            LoadData(dr);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Runs the stored procedure with no parameters. Any failure while connecting or executing
        /// is logged and null is returned, so callers must tell null (an error) apart from an empty
        /// list (no rows).
        /// </summary>
        public static List<CLSTafsilCode_Tekrari> GetAll_TafsilTekrari(string contextGuid)
        {
            try
            {
                List<CLSTafsilCode_Tekrari> _ntl = new List<CLSTafsilCode_Tekrari>();
                using SqlConnection cnn = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("[sp_TafilCode_Takrari]", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cnn.Open();

                // The reader is disposed by this block even if building a row throws; the
                // connection is disposed by its using declaration when the method exits.
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Each constructor reads the current row. A failure inside LoadData is
                        // logged there, and the partly filled object is still added to the list.
                        _ntl.Add(new CLSTafsilCode_Tekrari(dr));
                    }

                    dr.Close();
                    cnn.Close();

                    return _ntl;
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["ID"] != DBNull.Value)
                {
                    _ID = (int)dr["ID"];
                }

                if (dr["Name"] != DBNull.Value)
                {
                    _Name = dr["Name"].ToString();
                }

                if (dr["HesabID"] != DBNull.Value)
                {
                    _HesabID = (int)dr["HesabID"];
                }

                // Code is read with ToString instead of a cast, so a numeric or text column is
                // accepted alike.
                if (dr["Code"] != DBNull.Value)
                {
                    _Code = dr["Code"].ToString();
                }

                if (dr["HesabType"] != DBNull.Value)
                {
                    _HesabType = (short)dr["HesabType"];
                }
                if (dr["TafsilLevel"] != DBNull.Value)
                {
                    _TafsilLevelID = (int)dr["TafsilLevel"];
                }
                if (dr["CodeMin"] != DBNull.Value)
                {
                    _CodeMin = dr["CodeMin"].ToString();
                }
                if (dr["CodeMax"] != DBNull.Value)
                {
                    _CodeMax = dr["CodeMax"].ToString();
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        #endregion
    }
}
