/*
 * Keeps one last-sync timestamp per entity kind as text in the ApllicationSettings table, under
 * fixed names ending in Ver44. Each Get method runs a one-row parameterized SELECT that yields the
 * stored val, or 0 when there is none. It parses that text and falls back to 2000/01/01. Each Set
 * method passes the name and the DateTime's ToString text to sp_ApllicationSettings_SaveValue. A
 * getter and its setter are linked only by their shared name string, and nothing is kept between
 * calls, because each call opens and disposes its own SqlConnection. GetSyncInfo reads all
 * fourteen times in turn into a SyncInformation object. Exceptions are logged through Serilog and
 * not rethrown.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SolraTix
{
    /// <summary>
    /// Has no fields, and every method is static and builds its own connection and command. Calls
    /// therefore share nothing in memory. The only shared state is the settings row for each name
    /// in the database.
    /// </summary>
    public class SyncTime
    {
        /// <summary>
        /// Getter pattern: a missing row or unparsable text yields 2000/01/01, which asks for a
        /// full resync. A database or connection failure yields the same date, so that pass
        /// fetches everything again rather than skipping changes.
        /// </summary>
        public static DateTime GetServer_LastSync_CustomersTitle(string connectionString)
        {
            try
            {
                // The using blocks dispose the command and connection when the block is left. When
                // ExecuteScalar throws, it is this disposal, not the Close call, that releases the
                // connection.
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // This name must match the one SetServer_LastSync_CustomersTitle writes,
                    // character for character. A mismatch reads no row and silently returns the
                    // fallback date. Passing the name as a parameter keeps it out of the SQL text.
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_CustomersTitleVer44");
                    // Text is the default command type, so this only states that the inline SELECT
                    // is sent as written.
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    // The outer SELECT has no FROM, so it always returns exactly one row. ISNULL
                    // puts 0 in place of a missing row or a NULL val, so ExecuteScalar hands back
                    // a value for the ToString call below.
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    // TryParse overwrites this initial value in every case. On failure it sets the
                    // out variable to DateTime.MinValue, which is why the branch below has to
                    // assign the fallback a second time.
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    // Parsing uses the current thread culture, and the setter formats with the
                    // same culture through ToString. The stored text round-trips only when the
                    // process that writes it and the process that reads it use compatible culture
                    // settings.
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        // Puts back the fallback that the failed TryParse replaced with
                        // DateTime.MinValue.
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    // A successful parse returns the stored date and time of day as read, with
                    // DateTimeKind.Unspecified, because the stored text carries no zone.
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a bad connection string, is logged and swallowed here.
                // Callers cannot tell a failed read from a missing value.
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Writes the CustomersTitle time under the same name its getter reads. Each setter stores
        /// value as given, without comparing it to the stored time, so passing an older time moves
        /// the stored mark backward.
        /// </summary>
        public static void SetServer_LastSync_CustomersTitle(DateTime value, string connectionString)
        {
            try
            {
                // Whether a name with no row yet is inserted or only updated is decided inside
                // sp_ApllicationSettings_SaveValue, not here. The getter just reads whatever row
                // that procedure leaves behind.
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_CustomersTitleVer44");
                    // DateTime.ToString() uses the general format, which holds whole seconds and
                    // no Kind or offset. For example, 10:15:30.750 is stored as 10:15:30 and read
                    // back 0.75 seconds earlier. A Local and a Utc value with the same clock
                    // reading store identical text.
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    // The affected-row count is ignored, so a call that changes no row still
                    // returns normally.
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // A failed write is only logged. The row keeps its previous time, so the next read
                // of this name returns that older time.
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Last-sync time for visits. It falls back to 2000/01/01 when no usable value is stored,
        /// or when the database call fails.
        /// </summary>
        public static DateTime GetServer_LastSync_Visit(string connectionString)
        {
            try
            {
                // Each getter opens its own connection. With SqlClient's default pooling, the
                // repeated opens made by GetSyncInfo take connections from the pool rather than
                // creating new physical ones.
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_Visit through this name. GetSyncInfo stores
                    // the result in the Visit property.
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_VisitVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    // Only the first column of the first row is read. Here that is the single
                    // ISNULL expression, so no other columns or rows exist to be missed.
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    // Same two-step fallback as the other getters: TryParse may leave
                    // DateTime.MinValue, and the branch replaces it with 2000/01/01.
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message template, so the entry carries only the exception
                // and its stack trace.
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_Visit; both use the name ending in VisitVer44.
        /// </summary>
        public static void SetServer_LastSync_Visit(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_VisitVer44");
                    // The same culture-formatted text as every setter, which
                    // GetServer_LastSync_Visit parses back with the same culture.
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // A failure leaves the earlier Visit time in place, so the next read returns that
                // earlier time.
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in the Depot property, not in a property named after
        /// Products_anbar.
        /// </summary>
        public static DateTime GetServer_LastSync_Products_anbar(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Differs from the Products name, Server_Products_Web_SyncVer44, so the two
                    // product timestamps are stored and advanced independently.
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_Products_anbarVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_Products_anbar; both use the name ending in
        /// Products_anbarVer44.
        /// </summary>
        public static void SetServer_LastSync_Products_anbar(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_Products_anbarVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    // Close is also reached through disposal, so a failure inside ExecuteNonQuery
                    // still releases the connection.
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this in ProductGroup and reads it first of all fourteen values.
        /// </summary>
        public static DateTime GetServer_LastSync_PRDGrp(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_PRDGrp through this name.
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_PRDGrpVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_PRDGrp; writes the name ending in PRDGrpVer44.
        /// </summary>
        public static void SetServer_LastSync_PRDGrp(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_LastSync_PRDGrpVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reads the Customers time, which GetSyncInfo stores in Customer. Its name follows the
        /// Server_…_Web_Sync pattern, unlike the CustomersTitle name, so the two customer
        /// timestamps are separate rows.
        /// </summary>
        public static DateTime GetServer_LastSync_Customers(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_Customers through this name.
                    command.Parameters.AddWithValue("@Name", "Server_Customers_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_Customers; writing here does not touch the
        /// CustomersTitle row.
        /// </summary>
        public static void SetServer_LastSync_Customers(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_Customers_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in CustomerGroup.
        /// </summary>
        public static DateTime GetServer_LastSync_CustGrp(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // The name uses CustomersGRP; the setter below writes exactly the same name.
                    command.Parameters.AddWithValue("@Name", "Server_CustomersGRP_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_CustGrp.
        /// </summary>
        public static void SetServer_LastSync_CustGrp(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_CustomersGRP_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in HesabTree.
        /// </summary>
        public static DateTime GetServer_LastSync_HesabTree(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_HesabTree through this name.
                    command.Parameters.AddWithValue("@Name", "Server_HesabTree_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_HesabTree.
        /// </summary>
        public static void SetServer_LastSync_HesabTree(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_HesabTree_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in Setting. The value itself is read from the same
        /// ApllicationSettings table it describes.
        /// </summary>
        public static DateTime GetServer_LastSync_APPSettings(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_APPSettings through this name.
                    command.Parameters.AddWithValue("@Name", "Server_APPSettings_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_APPSettings.
        /// </summary>
        public static void SetServer_LastSync_APPSettings(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_APPSettings_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in Product. It is separate from the Products_anbar time
        /// that GetSyncInfo puts in Depot.
        /// </summary>
        public static DateTime GetServer_LastSync_Products(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_Products through this name.
                    command.Parameters.AddWithValue("@Name", "Server_Products_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_Products.
        /// </summary>
        public static void SetServer_LastSync_Products(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_Products_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in ProductVahed.
        /// </summary>
        public static DateTime GetServer_LastSync_PRDVahed(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_PRDVahed through this name.
                    command.Parameters.AddWithValue("@Name", "Server_PRDVahed_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_PRDVahed.
        /// </summary>
        public static void SetServer_LastSync_PRDVahed(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_PRDVahed_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Writes the name that GetServer_LastSync_TafsilLevel reads further down. The pair is
        /// split by the AghsatAshkhas and AghsatShakhsi methods but behaves like the others.
        /// </summary>
        public static void SetServer_LastSync_TafsilLevel(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_TafsilLevel_Web_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in User. This name has no Web segment, unlike most of the
        /// others.
        /// </summary>
        public static DateTime GetServer_LastSync_User(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_User through this name.
                    command.Parameters.AddWithValue("@Name", "Server_User_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_User.
        /// </summary>
        public static void SetServer_LastSync_User(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_User_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in AghsatAshkhas.
        /// </summary>
        public static DateTime GetServer_LastSync_AghsatAshkhas(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_AghsatAshkhas through this name. It differs
                    // from the AghsatShakhsi name, so the two stored times stay independent.
                    command.Parameters.AddWithValue("@Name", "Server_AghsatAshkhas_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_AghsatAshkhas.
        /// </summary>
        public static void SetServer_LastSync_AghsatAshkhas(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_AghsatAshkhas_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// GetSyncInfo stores this result in AghsatShakhsi. Its setter appears after
        /// GetServer_LastSync_TafsilLevel.
        /// </summary>
        public static DateTime GetServer_LastSync_AghsatShakhsi(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Paired with SetServer_LastSync_AghsatShakhsi through this name.
                    command.Parameters.AddWithValue("@Name", "Server_AghsatShakhsi_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Reads the name that SetServer_LastSync_TafsilLevel writes. GetSyncInfo calls it last and
        /// stores it in TafsilLevel.
        /// </summary>
        public static DateTime GetServer_LastSync_TafsilLevel(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("select(isnull((SELECT [val] FROM [ApllicationSettings] where [name]=@Name ),0))", connection))
                {
                    // Must stay identical to the name used in SetServer_LastSync_TafsilLevel. A
                    // mismatch would make every read return the fallback date.
                    command.Parameters.AddWithValue("@Name", "Server_TafsilLevel_Web_SyncVer44");
                    command.CommandType = CommandType.Text;
                    connection.Open();
                    var obj = command.ExecuteScalar();
                    connection.Close();
                    DateTime retValue = DateTime.Parse("2000/01/01");
                    if (!DateTime.TryParse(obj.ToString(), out retValue))
                    {
                        retValue = DateTime.Parse("2000/01/01");
                    }
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DateTime.Parse("2000/01/01");
            }
        }
        /// <summary>
        /// Counterpart of GetServer_LastSync_AghsatShakhsi.
        /// </summary>
        public static void SetServer_LastSync_AghsatShakhsi(DateTime value, string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("[sp_ApllicationSettings_SaveValue]", connection))
                {
                    command.Parameters.AddWithValue("@Name", "Server_AghsatShakhsi_SyncVer44");
                    command.Parameters.AddWithValue("@val", value.ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Builds a snapshot of fourteen stored times, each paired with the local DateTime.Now. The
        /// object initializer runs in written order: ProductGroup is read first, then its _Syncing
        /// stamp is taken, and so on down to TafsilLevel. Each query runs on its own connection. As
        /// a result, each _Syncing value is taken right after its own read, and later ones can
        /// trail earlier ones by however long the queries in between took.
        /// </summary>
        public static SyncInformation GetSyncInfo(string connectionString)
        {
            try
            {
                // Each getter catches its own exceptions, so a single bad key or lost connection
                // still yields a complete object. A failed read shows up as a fallback date, not
                // as null.
                SyncInformation info = new SyncInformation()
                {
                    ProductGroup = GetServer_LastSync_PRDGrp(connectionString),
                    ProductGroup_Syncing = DateTime.Now,
                    ProductVahed = GetServer_LastSync_PRDVahed(connectionString),
                    ProductVahed_Syncing = DateTime.Now,
                    Depot = GetServer_LastSync_Products_anbar(connectionString),
                    Depot_Syncing = DateTime.Now,
                    Product = GetServer_LastSync_Products(connectionString),
                    Product_Syncing = DateTime.Now,
                    Setting = GetServer_LastSync_APPSettings(connectionString),
                    Setting_Syncing = DateTime.Now,
                    User = GetServer_LastSync_User(connectionString),
                    User_Syncing = DateTime.Now,
                    HesabTree = GetServer_LastSync_HesabTree(connectionString),
                    HesabTree_Syncing = DateTime.Now,
                    CustomerGroup = GetServer_LastSync_CustGrp(connectionString),
                    CustomerGroup_Syncing = DateTime.Now,
                    CustomerTitle = GetServer_LastSync_CustomersTitle(connectionString),
                    CustomerTitle_Syncing = DateTime.Now,
                    Visit = GetServer_LastSync_Visit(connectionString),
                    Visit_Syncing = DateTime.Now,
                    Customer = GetServer_LastSync_Customers(connectionString),
                    Customer_Syncing = DateTime.Now,
                    AghsatAshkhas = GetServer_LastSync_AghsatAshkhas(connectionString),
                    AghsatAshkhas_Syncing = DateTime.Now,
                    AghsatShakhsi = GetServer_LastSync_AghsatShakhsi(connectionString),
                    AghsatShakhsi_Syncing = DateTime.Now,
                    TafsilLevel = GetServer_LastSync_TafsilLevel(connectionString),
                    TafsilLevel_Syncing = DateTime.Now
                };
                return info;
            }
            catch (Exception ex)
            {
                // Returns null rather than a partly filled object. Callers must handle null, even
                // though each getter handles its own exceptions.
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
