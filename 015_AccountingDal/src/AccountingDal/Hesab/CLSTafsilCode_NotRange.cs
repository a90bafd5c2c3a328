/*
 * Holds one row of a tafsil-code result with a tafsil level id and a minimum and maximum code,
 * filled from a SqlDataReader already positioned on a row. The reader constructor delegates to
 * LoadData, which copies only the columns that are not null, so absent values stay zero or empty.
 * The static list method returns null on both of its paths, so it never yields rows.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace AccountingDal.Hesab
{
    public class CLSTafsilCode_NotRange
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
        int _TafsilLevelID;
        public int TafsilLevelID { set { _TafsilLevelID = value; } get { return _TafsilLevelID; } }
        string _CodeMin = "";
        public string CodeMin { set { _CodeMin = value; } get { return _CodeMin; } }
        string _CodeMax = "";
        public string CodeMax { set { _CodeMax = value; } get { return _CodeMax; } }
        #endregion

        #region Constructor

        public CLSTafsilCode_NotRange()
        {

        }

        /// <summary>
        /// Reads the reader's current row without calling Read, so the caller must have advanced
        /// the reader first.
        /// </summary>
        public CLSTafsilCode_NotRange(SqlDataReader dr)
        {
            LoadData(dr);
        }

        #endregion

        #region Methods
        public static List<CLSTafsilCode_NotRange> GetAll_TafsilNotRange(string contextGuid)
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
        /// Null columns are skipped and leave their defaults. The cast columns must match exactly:
        /// int for ID, HesabID and TafsilLevel, long for Code, short for HesabType. Otherwise the
        /// exception is logged, and the remaining fields stay unassigned.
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
                // The column is named TafsilLevel while the field is TafsilLevelID, and the value
                // is cast to int, so the column must be an int.
                if (dr["TafsilLevel"] != DBNull.Value)
                {
                    _TafsilLevelID = (int)dr["TafsilLevel"];
                }
                // CodeMin and CodeMax are kept as text through ToString, so whatever their column
                // type, these two reads cannot fail on a cast.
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
