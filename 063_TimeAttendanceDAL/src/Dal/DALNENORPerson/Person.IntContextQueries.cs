/*
 * Loads Person records for one context's database through stored procedures and then filters them
 * in memory. GetAllAsync reads every row, or only the rows with a given sent-to-server status,
 * builds each Person through LoadDataAsync, and then fills in any missing hardware codes. Each
 * GetAsync_ overload ends up calling GetAllAsync and picks its matches from the full list, so
 * every lookup reads the whole table. The device-based overload first resolves a person id through
 * HardwareCodeCus. Each method rethrows cancellation unchanged, turns a "cancelled by user"
 * message into OperationCanceledException, and logs and rethrows any other error.
 */
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDevices;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    // [Serializable] is on Person.LoadSaveEnroll.cs
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        #region GetsAll

        /// <summary>
        /// Uses sp_Person_SelectAll when sentToServerStatus is null, and the status-filtered
        /// procedure otherwise. Returns an empty list, not null, when no rows come back.
        /// </summary>
        public static async Task<List<Person>> GetAllAsync(int contextGuid, ServerStatusForClient? sentToServerStatus = null, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var result = new List<Person>();

                using (var connection = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var command = new SqlCommand("[sp_Person_SelectAll]", connection))
                {
                    if (sentToServerStatus != null)
                    {
                        // Swapping the procedure name before execution lets one command object
                        // serve both queries; only the filtered procedure gets the status
                        // parameter.
                        command.CommandText = "[sp_Person_SelectAll_BySentToServerStatus]";                        
                        command.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                    }
                    command.CommandType = CommandType.StoredProcedure;
                    // Both procedures receive personIDs as an empty string.
                    command.Parameters.AddWithValue("personIDs", "");
                    await connection.OpenAsync(token);
                    using (var reader = await command.ExecuteReaderAsync(token))
                    {
                        while (await reader.ReadAsync(token))
                        {
                            // Checks cancellation on each row as well as through the ReadAsync
                            // token, so a long read stops between rows.
                            token.ThrowIfCancellationRequested();

                            result.Add(await LoadDataAsync(contextGuid, reader));
                        }

                        reader.Close();

                        connection.Close();

                        // Hardware codes are filled only after the reader and connection are
                        // closed, so these per-person loads do not run while this reader is open.
                        foreach (var item in result)
                        {
                            if (item.hardWareCodes == null)
                            {
                                await item.SetHardWareCodesAsync(token);
                            }
                        }
                    }                    
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Matching the message text turns a provider error that reports user cancellation
                // into the same exception type as a token cancellation.
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                // Logs with an empty message template, then rethrows with the original stack trace
                // intact.
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion GetsAll

        #region Gets

        public static async Task<Person> GetAsync_(int contextGuid, int pId, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var allItems = await GetAllAsync(contextGuid);

                // An empty table gives null instead of an exception.
                if (allItems == null || allItems.Count == 0) return null;

                // SingleOrDefault throws if two persons share the same pId; that error is logged
                // and rethrown by the catch below.
                var item = allItems.SingleOrDefault(x => x.pId == pId);
                if (item == null) return null;

                // GetAllAsync has already filled missing codes, so this check only runs the load
                // again if the codes are still null.
                if (item.hardWareCodes == null)
                {
                    await item.SetHardWareCodesAsync(token);
                }

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetAsync_(int contextGuid, Guid personGuid, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var allItems = await GetAllAsync(contextGuid);

                if (allItems == null || allItems.Count == 0) return null;

                // Same single-match rule as the pId lookup, keyed on personGuid.
                var item = allItems.SingleOrDefault(x => x.personGuid == personGuid);
                if (item == null) return null;

                if (item.hardWareCodes == null)
                {
                    await item.SetHardWareCodesAsync(token);
                }

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetAsync_(int contextGuid, string personCodeTafsil, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var allItems = await GetAllAsync(contextGuid);

                if (allItems == null || allItems.Count == 0) return null;

                // The == comparison is exact and case-sensitive; a null personCodeTafsil matches a
                // person whose code is also null.
                var item = allItems.SingleOrDefault(x => x.personCodeTafsil == personCodeTafsil);
                if (item == null) return null;

                if (item.hardWareCodes == null)
                {
                    await item.SetHardWareCodesAsync(token);
                }

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns every person when personIds is null or empty. Returns null only when GetAllAsync
        /// gives null; no matches gives an empty list.
        /// </summary>
        public static async Task<List<Person>> GetAsync_(int contextGuid, List<int> personIds, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var allItems = await GetAllAsync(contextGuid);

                if (allItems == null)
                {
                    return null;
                }

                // Example: with personIds [3, 7] and persons whose pId values are 1, 3 and 5, only
                // pId 3 is returned; ids with no matching person are silently dropped.
                if (personIds?.Any()==true) allItems = allItems.Where(x => personIds.Contains(x.pId)).ToList();

                foreach (var item in allItems)
                {
                    if (item.hardWareCodes == null)
                    {
                        await item.SetHardWareCodesAsync(token);
                    }
                }

                return allItems;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetAsync_(int contextGuid, long personNo, int deviceId, CancellationToken token = default(CancellationToken))
        {
            try
            {
                // Two-step lookup: find the hardware code for this personNo on this device, then
                // load the person it points to.
                var hwCode = await HardwareCodeCus.GetAsync_ByPersonNoDeviceId(contextGuid, personNo, deviceId, token);
                // A missing hardware code, or one whose PersonId is zero or negative, gives null
                // without loading the person list.
                if (hwCode == null || hwCode.PersonId <= 0)
                {
                    return null;
                }
                return await Person.GetAsync_(contextGuid, hwCode.PersonId, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion Gets
    }
}
