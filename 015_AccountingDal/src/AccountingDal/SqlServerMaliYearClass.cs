using System;
using System.Collections.Generic;
using PacketParser;
using System.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingDal
{
    public class SqlServerMaliYearClass : IHasContext
    {
        public string ContextGuid { get; set; }

        #region -- Fields --
        public List<SqlMaliYears> ListMaliYears { get; }
        #endregion

        #region -- Class Methods --
        public SqlServerMaliYearClass(string contextGuid)
        {
            ContextGuid = contextGuid;
            ListMaliYears = new List<SqlMaliYears>();
            LoadSqlMaliYears();
        }
        #endregion

        #region - Private Methods -

        /// <summary>
        /// There is no try/catch here, so a connection or query error propagates out of the
        /// constructor.
        /// </summary>
        void LoadSqlMaliYears()
        {
            ListMaliYears.Clear();
            SqlConnection cn1 = new(ContextGuid.GetSqlConnectionString());
            SqlCommand cmd1 = new("Select DocDate, ToDocDate From MaliYears Where ActiveMaliYears='true' and StartSanad>0 order by DocDate", cn1);
            cn1.Open();
            SqlDataReader dr1 = cmd1.ExecuteReader();
            while (dr1.Read())
            {
                SqlMaliYears newsqlyear = new SqlMaliYears(ContextGuid);
                newsqlyear.LoadData(dr1);
                ListMaliYears.Add(newsqlyear);
            }
            dr1.Close();
            cn1.Close();
        }
        #endregion

        public class SqlMaliYears : IHasContext
        {
            public string ContextGuid { get; set; }
            public SqlMaliYears(string contextGuid)
            {
                ContextGuid = contextGuid;
            }

            public DateTime DocDate { get; set; } = DateTime.MinValue;
            public DateTime ToDocDate { get; set; } = DateTime.MinValue;
            public DateTime MaxMaliYearsDate { get; set; } = DateTime.MinValue;

            public void LoadData(SqlDataReader dr)
            {
                try
                {
                    if (dr["DocDate"] != DBNull.Value)
                    {
                        DocDate = (DateTime)dr["DocDate"];
                    }

                    if (dr["ToDocDate"] != DBNull.Value)
                    {
                        ToDocDate = (DateTime)dr["ToDocDate"];
                    }


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }

            /// <summary>
            /// Both ends are inclusive, and the full DateTime is compared, time of day included.
            /// </summary>
            public bool IsInMaliYear(DateTime date)
            {
                try
                {
                    return ((date >= DocDate) && (date <= ToDocDate));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return default;
                }
            }

            /// <summary>
            /// Returns a new, unopened connection for ContextGuid; the caller opens and disposes of
            /// it.
            /// </summary>
            public SqlConnection GetSqlConnection()
            {
                return new SqlConnection(ContextGuid.GetSqlConnectionString());
            }

            public static SqlMaliYears CalcCurrentMaliYear(DateTime date, string contextGuid)
            {
                SqlMaliYears Result = new SqlMaliYears(contextGuid);
                try
                {
                    SqlConnection cn1 = new SqlConnection(contextGuid.GetSqlConnectionString());
                    SqlCommand cmd1 = new SqlCommand("Select Top 1 DocDate, ToDocDate From MaliYears Where ActiveMaliYears='true' and DocDate<=@Parameter Order By DocDate Desc", cn1);
                    cmd1.Parameters.AddWithValue("@Parameter", date.Date);
                    cn1.Open();
                    SqlDataReader dr1 = cmd1.ExecuteReader();
                    if (dr1.Read())
                    {
                        Result.LoadData(dr1);
                    }
                    dr1.Close();
                    cn1.Close();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return Result;
            }
        }
    }
}
