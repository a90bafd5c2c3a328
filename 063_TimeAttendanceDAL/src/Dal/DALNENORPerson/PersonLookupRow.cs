using PacketParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    /// <summary>
    /// A row of one of the person lookup tables that the person and contract windows pick from
    /// (Per_WorkTitle, Per_Part, Per_Typeestekhdam, Per_KhedmatPlace, Per_Khedmat). Each table has
    /// Per_Eisar's columns (Id, Name, St, Desc) and procedures, named sp_&lt;Table&gt;_&lt;Action&gt; after the
    /// class: an ID of zero or less is not stored yet, ContextGuid picks the database.
    /// </summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public abstract class PersonLookupRow<T, TKey> where T : PersonLookupRow<T, TKey> where TKey : struct
    {
        public string ContextGuid { get; set; }

        protected PersonLookupRow(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        private static string Procedure(string action) => "dbo.sp_" + typeof(T).Name + "_" + action;

        private static T Create(string contextGuid) => (T)Activator.CreateInstance(typeof(T), contextGuid);

        /// <summary>
        /// As in Per_Eisar, an ID with no matching row returns an object with defaults and ID zero.
        /// </summary>
        public static async Task<T> GetAsync(string contextGuid, TKey id, CancellationToken token = default(CancellationToken))
        {
            try
            {
                T ret = Create(contextGuid);
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(Procedure("SelectRow"), cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", id);
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                            ret.LoadData(dr);
                    }
                }
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same DBNull test as Per_Eisar: a column that reads as null keeps the default.
        /// </summary>
        protected virtual void LoadData(SqlDataReader dr)
        {
            if (dr["Id"].ToString() != DBNull.Value.ToString()) ID = (TKey)dr["Id"];
            if (dr["Name"].ToString() != DBNull.Value.ToString()) Name = dr["Name"].ToString();
            if (dr["St"].ToString() != DBNull.Value.ToString()) ST = (bool)dr["St"];
            if (dr["Desc"].ToString() != DBNull.Value.ToString()) Desc = dr["Desc"].ToString();
        }

        /// <summary>
        /// The values the insert and update procedures take besides Id.
        /// </summary>
        protected virtual void AddParameters(SqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("Name", Name.FixString());
            cmd.Parameters.AddWithValue("St", ST.ToString());
            cmd.Parameters.AddWithValue("Desc", Desc.FixString());
        }

        /// <summary>
        /// درج یا ویرایش: inserts when ID is zero or less and takes the returned key, else updates by ID.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {
                    AddParameters(cmd);
                    await cn.OpenAsync(token);
                    if (Convert.ToInt64(ID) <= 0)
                    {
                        cmd.CommandText = Procedure("Insert");
                        object retval = await cmd.ExecuteScalarAsync(token);
                        if (retval != null)
                            ID = (TKey)Convert.ChangeType(retval.ToString(), typeof(TKey));
                    }
                    else
                    {
                        cmd.CommandText = Procedure("Update");
                        cmd.Parameters.AddWithValue("Id", ID);
                        await cmd.ExecuteNonQueryAsync(token);
                    }
                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// حذف: deletes by the current ID.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(Procedure("DeleteRow"), cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", ID);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// واکشی همه موارد: a non-empty extItem adds one unsaved entry with ID zero ahead of the stored rows.
        /// </summary>
        public static async Task<List<T>> SelectAllAsync(string contextGuid, string extItem = "", CancellationToken token = default(CancellationToken))
        {
            List<T> ret = new List<T>();
            if (extItem != "")
            {
                T cls = Create(contextGuid);
                cls.Name = extItem;
                ret.Add(cls);
            }
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(Procedure("SelectAll"), cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            T row = Create(contextGuid);
                            row.LoadData(dr);
                            ret.Add(row);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// شناسه منحصر به فرد
        /// </summary>
        public TKey ID { get; private set; }
        /// <summary>
        /// نام
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// شرح
        /// </summary>
        public string Desc { get; set; } = "";
        /// <summary>
        /// فعالیت
        /// </summary>
        public bool ST { get; set; } = true;
    }

    /// <summary>
    /// عنوان شغلی: the job titles a contract's JobId points at; besides the shared columns, a Code.
    /// </summary>
    [Serializable]
    public class Per_WorkTitle : PersonLookupRow<Per_WorkTitle, int>
    {
        public Per_WorkTitle(string contextGuid) : base(contextGuid) { }

        /// <summary>
        /// کد
        /// </summary>
        public string Code { get; set; } = "";

        protected override void LoadData(SqlDataReader dr)
        {
            base.LoadData(dr);
            if (dr["Code"].ToString() != DBNull.Value.ToString()) Code = dr["Code"].ToString();
        }

        protected override void AddParameters(SqlCommand cmd)
        {
            base.AddParameters(cmd);
            cmd.Parameters.AddWithValue("Code", Code.FixString());
        }
    }

    /// <summary>
    /// بخش خدمت: the parts of the workplace a contract's PartId points at.
    /// </summary>
    [Serializable]
    public class Per_Part : PersonLookupRow<Per_Part, Int16>
    {
        public Per_Part(string contextGuid) : base(contextGuid) { }
    }

    /// <summary>
    /// نوع استخدام: the kinds of employment a contract's RecruitmentType points at.
    /// </summary>
    [Serializable]
    public class Per_Typeestekhdam : PersonLookupRow<Per_Typeestekhdam, Int16>
    {
        public Per_Typeestekhdam(string contextGuid) : base(contextGuid) { }
    }

    /// <summary>
    /// محل خدمت: the places of service a contract's PlaceId points at.
    /// </summary>
    [Serializable]
    public class Per_KhedmatPlace : PersonLookupRow<Per_KhedmatPlace, Int16>
    {
        public Per_KhedmatPlace(string contextGuid) : base(contextGuid) { }
    }

    /// <summary>
    /// وضعیت خدمت: the service states a contract's RecruitmentSt points at.
    /// </summary>
    [Serializable]
    public class Per_Khedmat : PersonLookupRow<Per_Khedmat, Int16>
    {
        public Per_Khedmat(string contextGuid) : base(contextGuid) { }
    }
}
