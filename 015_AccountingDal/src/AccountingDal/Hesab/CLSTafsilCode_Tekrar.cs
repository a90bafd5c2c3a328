/*
 * Holds one row of a tafsil-code result with only id, name, account id, account type and code,
 * filled from a SqlDataReader already positioned on a row. LoadData copies each column that is not
 * null and leaves the rest at their defaults. The static list method returns null on both of its
 * paths, so it produces no rows.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace AccountingDal.Hesab
{
    public class CLSTafsilCode_Tekrar
    {
        #region Prop
        int _ID;
        public int ID { get { return _ID; } }
        short _HesabType;
        public short HType { set { _HesabType = value; } get { return _HesabType; } }
        int _HesabID;
        public int HID { set { _HesabID = value; } get { return _HesabID; } }
        long _Code;
        public long Code { set { _Code = value; } get { return _Code; } }
        string _Name = "";
        public string Name { set { _Name = value; } get { return _Name; } }
        #endregion

        #region Constructor

        public CLSTafsilCode_Tekrar()
        {

        }

        /// <summary>
        /// Fills the object from the reader's current row; the caller must have called Read first.
        /// </summary>
        public CLSTafsilCode_Tekrar(SqlDataReader dr)
        {
            LoadData(dr);
        }

        #endregion

        #region Methods
        public static List<CLSTafsilCode_Tekrar> GetAll_TafsilTekrar(string contextGuid)
        {
            try
            {
                return null;
            

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

        }

        /// <summary>
        /// ID and HesabID must be int, Code must be long and HesabType must be short. Any other
        /// type, or a missing column, throws, and the exception is logged and not rethrown.
        /// </summary>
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

                if (dr["Code"] != DBNull.Value)
                {
                    _Code = (long)dr["Code"];
                }

                if (dr["HesabType"] != DBNull.Value)
                {
                    _HesabType = (short)dr["HesabType"];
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
