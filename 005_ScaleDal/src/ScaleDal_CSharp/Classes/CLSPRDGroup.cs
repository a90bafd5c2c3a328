/*
 * Reads and writes product group rows through stored procedures. Public methods report outcomes in
 * ReturnedSaveFuncInfo results, catching exceptions and logging them to WebErrorLog instead of
 * throwing. The private LoadData turns the current reader row into a ClsPrdGroup and is shared by
 * every query. Delete does a soft delete: it loads the row by id, clears St and writes it back
 * through Save. Each call opens and closes its own SqlConnection, so no connection state is shared
 * between calls.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using System.Data;
using System.Data.SqlClient;

namespace ScaleDal_CSharp.Classes
{
    public class ClsPrdGroup : IScaleProductGroup
    {
        public short Id { get;  set; }

        public string Name{ get; set; }

        public string Description{ get;  set; }

        /// <summary>
        /// An active flag: Delete sets it to false instead of removing the row.
        /// </summary>
        public bool St{ get;  set; }

        /// <summary>
        /// Reads the current row of an open reader. It does not advance the reader; callers do
        /// that.
        /// </summary>
        private static ClsPrdGroup LoadData(SqlDataReader dr)
        {
            ClsPrdGroup item = new ClsPrdGroup();

            try
            {
                // If ID does not parse as a short, it falls back to 0.
                item.Id = PacketParser.Utilities.ParseToShort(dr["ID"].ToString(), 0);
                item.Name = dr["Name"].ToString();
                // A direct cast, so a DBNull in ST throws. The catch below logs that and returns
                // the item with only the fields set before the failure.
                item.St = (bool)dr["ST"];
                // The column name is spelled "Descriptioin", the same as the parameter name in
                // Save.
                item.Description = dr["Descriptioin"].ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return item;
        }

        /// <summary>
        /// Loads one group by id. If no row matches, value stays null and no error is added.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> LoadData(short id, string connectionString)
        {
            var _ReturnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();

            try
            {
                // A missing connection string is reported as an error result without touching the
                // database.
                if (string.IsNullOrEmpty(connectionString))
                {
                    _ReturnedSaveFuncInfoWithValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return _ReturnedSaveFuncInfoWithValue;
                }

                using (SqlConnection Cn = new SqlConnection(connectionString))
                using (SqlCommand Cmd = new SqlCommand("sp_PRDGroup_SelectRow", Cn))
                {
                    Cmd.Parameters.AddWithValue("@ID", id);
                    Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    await Cn.OpenAsync();

                    using SqlDataReader dr = await Cmd.ExecuteReaderAsync();
                    // Every row returned overwrites value, so when several rows come back the last
                    // one wins.
                    while (await dr.ReadAsync())
                    {

                        _ReturnedSaveFuncInfoWithValue.value = LoadData(dr);

                    }
                    dr.Close();
                    Cn.Close();
                }
            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return _ReturnedSaveFuncInfoWithValue;
        }

        /// <summary>
        /// Name is the only required field. A null prdGroup throws inside the try and is recorded
        /// as an exception result.
        /// </summary>
        public static ReturnedSaveFuncInfo CheckValidation(IScaleProductGroup prdGroup)
        {
            ReturnedSaveFuncInfo _ReturnedSaveFuncInfo = new ReturnedSaveFuncInfo();

            try
            {
                if (String.IsNullOrEmpty(prdGroup.Name))
                {

                    _ReturnedSaveFuncInfo.AddError("نام گروه کالا را مشخص کنید"
                    );
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                _ReturnedSaveFuncInfo.AddReturnedValue(ex);
            }

            return _ReturnedSaveFuncInfo;
        }

        /// <summary>
        /// Soft delete: the group is loaded, St is set to false and it is saved back through the
        /// update path, because a loaded row carries its own Id.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> Delete(short id, string connectionString)
        {
            var _ReturnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();

            try
            {
                var getResult = await LoadData(id, connectionString);

                // Load errors are copied into this result and returned before anything is changed.
                if (getResult.HasError)
                {
                    return _ReturnedSaveFuncInfoWithValue.AddReturnedValue(getResult);
                }
                _ReturnedSaveFuncInfoWithValue.value = getResult.value;
                // If the id matched no row, value is null here. Setting St then throws, and the
                // catch records that as an error.
                _ReturnedSaveFuncInfoWithValue.value.St = false;
                // Save runs synchronously, and its errors and messages are merged into this
                // result.
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(Save(_ReturnedSaveFuncInfoWithValue.value, connectionString));

            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
            }

            return _ReturnedSaveFuncInfoWithValue;
        }

        /// <summary>
        /// Returns all groups, always with a non-null list that is empty when the table has no rows
        /// or an error happens early.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>> GetAll(string connectionString, CancellationToken token)
        {
            var _ReturnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>()
                { value = new List<IScaleProductGroup>() };

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    _ReturnedSaveFuncInfoWithValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return _ReturnedSaveFuncInfoWithValue;
                }

                // Cancellation is checked before connecting. After that, the token is passed to
                // the reader calls.
                if (token.IsCancellationRequested)
                {
                    return _ReturnedSaveFuncInfoWithValue.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                using SqlConnection Cn = new SqlConnection(connectionString);
                using SqlCommand Cmd = new SqlCommand("sp_PRDGroup_SelectAll", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The connection opens synchronously, although the query and reads that follow are
                // async.
                Cn.Open();

                using SqlDataReader dr = await Cmd.ExecuteReaderAsync(token);
                   while (await dr.ReadAsync(token))
                   {
                       ClsPrdGroup item = LoadData(dr);

                       _ReturnedSaveFuncInfoWithValue.value.Add(item);
                   }
                   dr.Close();
                   Cn.Close();
                   return _ReturnedSaveFuncInfoWithValue;

            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return _ReturnedSaveFuncInfoWithValue;
        }

        /// <summary>
        /// Looks up a group by name and keeps only the first row returned. A null or empty name is
        /// rejected before the connection string is checked.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleProductGroup> LoadData(string name, string connectionString)
        {
            var _ReturnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();

            try
            {
                if (String.IsNullOrEmpty(name))
                {
                    _ReturnedSaveFuncInfoWithValue.AddError("نام گروه کالا معتبر نمی باشد " + (name ?? "Null!!"));
                    return _ReturnedSaveFuncInfoWithValue;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    _ReturnedSaveFuncInfoWithValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return _ReturnedSaveFuncInfoWithValue;
                }

                using SqlConnection Cn = new SqlConnection(connectionString);
                using SqlCommand Cmd = new SqlCommand("sp_Scale_PRDGroup_SelectRowByGroupName", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The name is passed through PacketParser.Text.FixString before it is sent, so the
                // lookup uses that form of the name, not the raw input.
                Cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value
                    = PacketParser.Text.FixString(name);
                Cn.Open();
                using SqlDataReader dr = Cmd.ExecuteReader();
                if (dr.Read())
                {
                    _ReturnedSaveFuncInfoWithValue.value = LoadData(dr);
                }
                dr.Close();
                Cn.Close();
            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
                // The log entry includes the searched name, or "null!!" when it is null.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "this is from scale//name:" + (name ?? "null!!"));
            }

            return _ReturnedSaveFuncInfoWithValue;
        }

        /// <summary>
        /// Inserts when Id is 0 and updates otherwise, after checking the connection string and
        /// running CheckValidation. Validation errors end the call before any connection is opened.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(IScaleProductGroup prdGroup, string connectionString)
        {
            ReturnedSaveFuncInfo _ReturnedSaveFuncInfo = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    _ReturnedSaveFuncInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return _ReturnedSaveFuncInfo;
                }

                _ReturnedSaveFuncInfo.AddReturnedValue(CheckValidation(prdGroup));

                if (_ReturnedSaveFuncInfo.HasError)
                {
                    return _ReturnedSaveFuncInfo;
                }

                using SqlConnection Cn = new SqlConnection(connectionString);
                using SqlCommand Cmd = new SqlCommand("", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("Name", prdGroup.Name);
                // A null Description is stored as an empty string.
                Cmd.Parameters.AddWithValue("Descriptioin", prdGroup.Description ?? "");
                Cmd.Parameters.AddWithValue("ST", prdGroup.St);

                Cn.Open();
                if (prdGroup.Id == 0)
                {
                    Cmd.CommandText = "sp_PrdGroup_Insert";

                    // The insert procedure's scalar result is parsed as the new id and written
                    // back onto prdGroup, so the caller's object carries its id afterward; an
                    // unparsable value gives 0.
                    prdGroup.Id = PacketParser.Utilities.ParseToShort(
                        Cmd.ExecuteScalar().ToString()
                        , 0
                    );
                }
                else
                {
                    Cmd.CommandText = "sp_PRDGroup_Update";

                    // Only the update call gets the ID parameter; the insert call sends just Name,
                    // Descriptioin and ST.
                    Cmd.Parameters.AddWithValue("ID", prdGroup.Id);

                    Cmd.ExecuteNonQuery();
                }
                Cn.Close();

            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfo.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }

            return _ReturnedSaveFuncInfo;
        }

        /// <summary>
        /// Asks the database for a count for the given id, returned as an int value.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<int> Count(short id, string connectionString)
        {
            var _ReturnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    _ReturnedSaveFuncInfoWithValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return _ReturnedSaveFuncInfoWithValue;
                }

                using SqlConnection Cn = new SqlConnection(connectionString);
                using SqlCommand Cmd = new SqlCommand("sp_PrdGroup_SelectCountByID", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // This multiplies the existing timeout by 30. With SqlCommand's default of 30
                // seconds that gives 900 seconds.
                Cmd.CommandTimeout *= 30;
                Cmd.Parameters.Add("@ID", SqlDbType.Int).Value = id;
                Cn.Open();

                // The scalar is cast directly to int, so a null or non-int result throws and is
                // recorded as an exception.
                _ReturnedSaveFuncInfoWithValue.value = (int)Cmd.ExecuteScalar();

                Cn.Close();
            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return _ReturnedSaveFuncInfoWithValue;
        }

        /// <summary>
        /// Uses the same procedure as LoadData(string, string), but it does not check name first
        /// and keeps the last matching row instead of the first.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleProductGroup> GetInfo_ByName(string name, string connectionString)
        {
            var _ReturnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    _ReturnedSaveFuncInfoWithValue.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return _ReturnedSaveFuncInfoWithValue;
                }

                using SqlConnection Cn = new SqlConnection(connectionString);
                using SqlCommand Cmd = new SqlCommand("sp_Scale_PRDGroup_SelectRowByGroupName", Cn);

                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                Cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value
                    = PacketParser.Text.FixString(name);

                Cn.Open();

                using SqlDataReader dr = Cmd.ExecuteReader();
                // Every row overwrites value, so the last row wins. When no row matches, value
                // stays null with no error.
                while (dr.Read())
                {
                    _ReturnedSaveFuncInfoWithValue.value = LoadData(dr);
                }
                dr.Close();
                Cn.Close();
            }
            catch (Exception ex)
            {
                _ReturnedSaveFuncInfoWithValue.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return _ReturnedSaveFuncInfoWithValue;
        }

    }


}
