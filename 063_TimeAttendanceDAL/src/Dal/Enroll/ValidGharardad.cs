/*
 * Maps rows of the sp_Gharardad_Valid stored procedure into contract objects carrying person,
 * shift timing and package details plus raw enrollment data. GetValidGharardadsAsync runs the
 * procedure for a date and device and builds one ValidGharardad per row through the IDataRecord
 * constructor. Two values load lazily and are cached: LogPersons queries session records for the
 * person over the contract dates, and EnrollDataObj parses the JSON held in EnrollDataStr. Both
 * read the current property values on first access only, so those properties must be set before
 * then.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.Enroll
{
    public partial class ValidGharardad
    {
        /// <summary>
        /// Cache behind LogPersons; null until the first read.
        /// </summary>
        List<LogOnPersonel> _logPersons;
        /// <summary>
        /// Cache behind EnrollDataObj; null until the first read.
        /// </summary>
        List<EnrollData> _enrollData;
        public string ContextGuid { get; set; }
        public int GharardadId { get; set; }
        public string GharardadNo { get; set; }
        public int PersonId { get; set; }
        public short ShiftId { get; set; }
        public DateTime DateFinishMGharardad { get; set; }
        public DateTime DateStartMGharardad { get; set; }
        public string FullName { get; set; }
        public string CodeMeli { get; set; }
        public string ShiftName { get; set; }

        public decimal Price { get; set; }

        public short Periodic { get; set; }

        public Guid PackageGuid { get; set; }
        
        public short ShiftCodingId { get; set; }
        public string DateStartShShift { get; set; }
        public string DateFinishShShift { get; set; }
        public bool Sat { get; set; }
        public bool Sun { get; set; }
        public bool Mon { get; set; }
        public bool Tue { get; set; }
        public bool Wed { get; set; }
        public bool Tur { get; set; }
        public bool Fri { get; set; }
        public short H1 { get; set; }
        public short M1 { get; set; }
        public short H2 { get; set; }
        public short M2 { get; set; }
        public short TajilKh { get; set; }
        public short TajilV { get; set; }
        public short TakhirV { get; set; }
        public short JarimeV { get; set; }
        public short TakhirKh { get; set; }
        /// <summary>
        /// Filled from the EnrollData column as UTF-8 text; EnrollDataObj parses it as JSON.
        /// </summary>
        public string EnrollDataStr { get; set; } = "";


        /// <summary>
        /// The ?? assignment runs the query only while the cache is null; later changes to PersonId
        /// or the contract dates are not reflected.
        /// </summary>
        public List<LogOnPersonel> LogPersons => this._logPersons ?? (this._logPersons =
                                                 LogOnPersonel.GetSessionNo(this.ContextGuid, this.PersonId,
                                                     this.DateStartMGharardad, this.DateFinishMGharardad)
                                             );
        public List<EnrollData> EnrollDataObj {
            get {
                // Built once; the text is deserialized as a single EnrollData, so the list holds
                // one element, whatever the deserializer returns.
                if (this._enrollData == null) {
                    this._enrollData = new List<EnrollData>();
                    // Malformed JSON throws out of this getter, since nothing here catches it.
                    EnrollData c = JsonConvert.DeserializeObject<EnrollData>(this.EnrollDataStr);
                    this._enrollData.Add(c);
                }

                return this._enrollData;
            }
        }

        /// <summary>
        /// Each column is copied only when its value is not DBNull, so a null column leaves the
        /// property at its default (0, false, null, DateTime.MinValue or Guid.Empty).
        /// </summary>
        public ValidGharardad(string contextGuid, IDataRecord dr)
        {
            this.ContextGuid = contextGuid;
            // The casts unbox, so each column's type must match exactly; a ShiftId returned as int
            // instead of short throws InvalidCastException. Any exception, including a missing
            // column, is logged, the remaining properties keep their defaults, and the object is
            // still created.
            try {
                if (dr["GharardadId"].ToString() != DBNull.Value.ToString())
                    this.GharardadId = (int)dr["GharardadId"];

                if (dr["GharardadNo"].ToString() != DBNull.Value.ToString())
                    this.GharardadNo = dr["GharardadNo"].ToString();

                if (dr["PersonId"].ToString() != DBNull.Value.ToString())
                    this.PersonId = (int)dr["PersonId"];

                if (dr["ShiftId"].ToString() != DBNull.Value.ToString())
                    this.ShiftId = (short)dr["ShiftId"];

                // The DateFinishM and DateStartM columns become the contract dates that LogPersons
                // later queries by.
                if (dr["DateFinishM"].ToString() != DBNull.Value.ToString())
                    this.DateFinishMGharardad = (DateTime)dr["DateFinishM"];

                if (dr["DateStartM"].ToString() != DBNull.Value.ToString())
                    this.DateStartMGharardad = (DateTime)dr["DateStartM"];

                if (dr["FullName"].ToString() != DBNull.Value.ToString())
                    this.FullName = dr["FullName"].ToString();

                if (dr["CodeMeli"].ToString() != DBNull.Value.ToString())
                    this.CodeMeli = dr["CodeMeli"].ToString();

                if (dr["ShiftName"].ToString() != DBNull.Value.ToString())
                    this.ShiftName = dr["ShiftName"].ToString();

                // Unboxing to an enum succeeds only when the boxed value has the enum's underlying
                // type.
                if (dr["PackageType"].ToString() != DBNull.Value.ToString())
                    this.PackageType = (PackageEnumType)dr["PackageType"];

                if (dr["Periodic"].ToString() != DBNull.Value.ToString())
                    this.Periodic = (short)dr["Periodic"];

                if (dr["PackageGuid"].ToString() != DBNull.Value.ToString())
                    this.PackageGuid = (Guid)dr["PackageGuid"];

                if (dr["ShiftCodingId"].ToString() != DBNull.Value.ToString())
                    this.ShiftCodingId = (short)dr["ShiftCodingId"];

                if (dr["Sat"].ToString() != DBNull.Value.ToString())
                    this.Sat = (bool)dr["Sat"];

                if (dr["Sun"].ToString() != DBNull.Value.ToString())
                    this.Sun = (bool)dr["Sun"];

                if (dr["Mon"].ToString() != DBNull.Value.ToString())
                    this.Mon = (bool)dr["Mon"];

                if (dr["Tue"].ToString() != DBNull.Value.ToString())
                    this.Tue = (bool)dr["Tue"];

                if (dr["Wed"].ToString() != DBNull.Value.ToString())
                    this.Wed = (bool)dr["Wed"];

                if (dr["Tur"].ToString() != DBNull.Value.ToString())
                    this.Tur = (bool)dr["Tur"];

                if (dr["Fri"].ToString() != DBNull.Value.ToString())
                    this.Fri = (bool)dr["Fri"];

                if (dr["H1"].ToString() != DBNull.Value.ToString())
                    this.H1 = (short)dr["H1"];

                if (dr["M1"].ToString() != DBNull.Value.ToString())
                    this.M1 = (short)dr["M1"];

                if (dr["H2"].ToString() != DBNull.Value.ToString())
                    this.H2 = (short)dr["H2"];

                if (dr["M2"].ToString() != DBNull.Value.ToString())
                    this.M2 = (short)dr["M2"];

                if (dr["TajilKh"].ToString() != DBNull.Value.ToString())
                    this.TajilKh = (short)dr["TajilKh"];

                if (dr["TajilV"].ToString() != DBNull.Value.ToString())
                    this.TajilV = (short)dr["TajilV"];

                if (dr["TakhirV"].ToString() != DBNull.Value.ToString())
                    this.TakhirV = (short)dr["TakhirV"];

                if (dr["JarimeV"].ToString() != DBNull.Value.ToString())
                    this.JarimeV = (short)dr["JarimeV"];

                if (dr["TakhirKh"].ToString() != DBNull.Value.ToString())
                    this.TakhirKh = (short)dr["TakhirKh"];

                if (dr["TypeShift"].ToString() != DBNull.Value.ToString())
                    this.TypeShift = (TypeShiftEnumType)dr["TypeShift"];

                if (dr["EnrollData"].ToString() != DBNull.Value.ToString()) {
                    // Read as a byte array and decoded as UTF-8; the JSON is parsed later by
                    // EnrollDataObj, not here.
                    byte[] qu = (byte[])dr["EnrollData"];
                    this.EnrollDataStr = System.Text.Encoding.UTF8.GetString(qu);
                }
            } catch (Exception sb) {
                Log.Error(sb, "");
            }
        }

        /// <summary>
        /// از جدول قراردادها قراردادهای معتبر را دریافت می کند
        /// </summary>
        public static async Task<List<ValidGharardad>> GetValidGharardadsAsync(string contextGuid, DateTime dateM,
            int deviceId, CancellationToken token)
        {
            List<ValidGharardad> ret = new List<ValidGharardad>();
            try {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (SqlCommand cmd = new SqlCommand("[sp_Gharardad_Valid]", cn)) {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // Only the date part is sent, so a dateM of 14:30 is passed as midnight of
                        // the same day.
                        cmd.Parameters.AddWithValue("CurrDate", dateM.Date);
                        cmd.Parameters.AddWithValue("DeviceId", deviceId);
                        // Passing the token lets a cancellation stop the connect as well as the
                        // reads below.
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token)) {
                            // The constructor reads every column while the reader is positioned on
                            // the current row.
                            while (await dr.ReadAsync(token))
                                ret.Add(new ValidGharardad(contextGuid, dr));

                            cn.Close();
                        }
                    }
                }
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                Log.Error(ex, "");
                throw;
            }

            // Reached only after every row was read; an empty result set gives an empty list.
            return ret;
        }


    }

}
