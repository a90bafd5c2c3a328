/*
 * Holds one row of a tafsil-code result that also carries a level number and level name, filled
 * from a SqlDataReader already positioned on a row. The reader constructor passes the current row
 * to LoadData. LoadData copies only the columns that are not null, so missing values keep their
 * defaults of zero or empty string. The static list method returns null on both of its paths, so
 * it never produces rows.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace AccountingDal.Hesab
{
    public class CLSTafsilCode_NotLevel
    {
        #region Prop
        int _ID;
        /// <summary>
        /// Read-only from outside the class; only LoadData assigns the backing field.
        /// </summary>
        public int ID { get { return _ID; } }
        short _HesabType;
        public short HType { set { _HesabType = value; } get { return _HesabType; } }
        int _HesabID;
        public int HID { set { _HesabID = value; } get { return _HesabID; } }
        long _Code;
        public long Code { set { _Code = value; } get { return _Code; } }
        string _Name = "";
        public string Name { set { _Name = value; } get { return _Name; } }
        short _Level;
        public short Level { set { _Level = value; } get { return _Level; } }
        string _LevelName = "";
        public string LevelName { set { _LevelName = value; } get { return _LevelName; } }
        #endregion

        #region Constructor

        public CLSTafsilCode_NotLevel()
        {

        }

        /// <summary>
        /// The reader must already be on a row, after Read returned true; this constructor reads
        /// that row and does not advance the reader.
        /// </summary>
        public CLSTafsilCode_NotLevel(SqlDataReader dr)
        {
            LoadData(dr);
        }

        #endregion

        #region Methods
        public static List<CLSTafsilCode_NotLevel> GetAll_TafsilNotLevel(string contextGuid)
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
        /// Each column is copied only when it is not DBNull, and the casts need exact column types:
        /// int for ID and HesabID, long for Code, short for HesabType and Level. A missing column
        /// or a mismatched type throws, and the exception is logged. Fields assigned before the
        /// failure keep their loaded values, and the rest keep their defaults.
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
                if (dr["Level"] != DBNull.Value)
                {
                    _Level = (short)dr["Level"];
                }
                if (dr["LevelName"] != DBNull.Value)
                {
                    _LevelName = dr["LevelName"].ToString();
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
