/*
 * Reads person rows from the Person table with hand-written SQL through the context returned by
 * dbContext.GetContextAsync. CountInDepartmentAsync counts a department's rows whose St column is
 * true, and GetAsync loads one row by Guid and turns it into an AttPersonBusiness through
 * LoadData. Both methods get a context for the named transaction, reject an empty Guid, run the
 * command, and dispose the context only when no transaction name was given. Exceptions whose
 * message contains the configured cancel or closed-connection text become
 * OperationCanceledException, and other failures are logged and rethrown.
 */
using JallaLio.Model;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Attendance
{
    /// <summary>
    /// Overrides the count and single-fetch members of AttPersonPersistenceRepositoryBase, which
    /// receives the ContextHolder and supplies the dbContext and ContextGuid members used below.
    /// </summary>
    internal class AttPersonPersistenceRepository : AttPersonPersistenceRepositoryBase
    {
        public AttPersonPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns how many Person rows have the given DepartmentGuid and St equal to true; for
        /// example, a department with five rows, two of them with St false, yields 3.
        /// </summary>
        public override async Task<int> CountInDepartmentAsync(Guid departmentGuid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            // Guid.Empty is rejected with ArgumentException before any command runs.
            if (departmentGuid == Guid.Empty)
                throw new ArgumentException();

            try
            {
                const string query = "Select Count(*) from Person Where DepartmentGuid=@DepGuid and St=@Status";
                List<SqlParameter> queryPar = new()
                {
                    new("@depGuid", departmentGuid),
                    new("@Status", true)
                };

                // ExecuteScalarAsync<int> returns the single Count(*) value as an int.
                int res = await context.ExecuteScalarAsync<int>(query, queryPar, tranName, token).ConfigureAwait(false);
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Provider errors that only carry cancel or closed-connection text in their
                // message are turned into OperationCanceledException, so callers see one
                // cancellation type; anything else is logged and rethrown unchanged.
                if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context belongs to that transaction and must stay
                // open for the caller's later commands, so it is disposed here only when the name
                // is null or empty.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the mapped person for the Guid, or null when no row matches.
        /// </summary>
        public override async Task<AttPersonBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            if (guid == Guid.Empty)
                throw new ArgumentException();

            try
            {
                AttPersonBusiness person = null;

                List<SqlParameter> queryPar = new()
                {
                    new("@Guid", guid)
                };

                using var dr = await context.ExecuteReaderAsync("Select * from Person Where Guid=@Guid", queryPar, tranName, token, System.Data.CommandType.Text).ConfigureAwait(false);

                // Only the first row is read, so even if several rows shared the Guid, just one
                // would be mapped.
                if (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    person = LoadData(dr);
                }

                return person;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        #region Private

        /// <summary>
        /// Copies the reader's current row into a new AttPersonBusiness one column at a time. A
        /// column holding DBNull is skipped, leaving that property at whatever the constructor set.
        /// The direct casts to int, short, bool, DateTime, Guid and byte[] need the column's stored
        /// type to match exactly, or they throw InvalidCastException. A column name the query does
        /// not return makes the reader's indexer throw.
        /// </summary>
        private AttPersonBusiness LoadData(DbDataReader dr)
        {
            try
            {
                var serviceInfo = new AttPersonBusiness(ContextGuid);

                if (dr["Id"] != DBNull.Value) serviceInfo.Id = (int)dr["Id"];
                // CodeTafsil and CodeMoein go through ToString and long.Parse, so any numeric
                // column type is accepted, but text that is not a whole number throws
                // FormatException.
                if (dr["CodeTafsil"] != DBNull.Value) serviceInfo.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
                if (dr["CodeMoein"] != DBNull.Value) serviceInfo.CodeMoein = long.Parse(dr["CodeMoein"].ToString());
                if (dr["GroupID"] != DBNull.Value) serviceInfo.GroupId = (short)dr["GroupID"];
                if (dr["TitleID"] != DBNull.Value) serviceInfo.TitleId = (short)dr["TitleID"];
                if (dr["Name"] != DBNull.Value) serviceInfo.Name = dr["Name"].ToString();
                if (dr["Family"] != DBNull.Value) serviceInfo.Family = dr["Family"].ToString();
                // The four phone fields are trimmed; the other text columns are kept exactly as
                // stored.
                if (dr["Mob1"] != DBNull.Value) serviceInfo.Mob1 = dr["Mob1"].ToString().Trim();
                if (dr["Mob2"] != DBNull.Value) serviceInfo.Mob2 = dr["Mob2"].ToString().Trim();
                if (dr["Tel1"] != DBNull.Value) serviceInfo.Tel1 = dr["Tel1"].ToString().Trim();
                if (dr["Tel2"] != DBNull.Value) serviceInfo.Tel2 = dr["Tel2"].ToString().Trim();
                // The column is named Adress while the property is Address.
                if (dr["Adress"] != DBNull.Value) serviceInfo.Address = dr["Adress"].ToString();
                if (dr["Description"] != DBNull.Value) serviceInfo.Description = dr["Description"].ToString();
                if (dr["CodeMeli"] != DBNull.Value) serviceInfo.CodeMeli = dr["CodeMeli"].ToString();
                if (dr["ZipCode"] != DBNull.Value) serviceInfo.ZipCode = dr["ZipCode"].ToString();
                if (dr["SHSH"] != DBNull.Value) serviceInfo.Shsh = dr["SHSH"].ToString();
                if (dr["SodorSH"] != DBNull.Value) serviceInfo.SodorSh = dr["SodorSH"].ToString();
                if (dr["FatherName"] != DBNull.Value) serviceInfo.FatherName = dr["FatherName"].ToString();
                if (dr["SerialSH"] != DBNull.Value) serviceInfo.SerialSh = dr["SerialSH"].ToString();
                if (dr["Jensiat"] != DBNull.Value) serviceInfo.Jensiat = (short)dr["Jensiat"];
                if (dr["DateMBirthday"] != DBNull.Value) serviceInfo.DateMBirthday = (DateTime)dr["DateMBirthday"];
                if (dr["NOBimeh"] != DBNull.Value) serviceInfo.NoBimeh = dr["NOBimeh"].ToString();
                if (dr["MadrakTahsili"] != DBNull.Value) serviceInfo.MadrakTahsili = dr["MadrakTahsili"].ToString();
                if (dr["DateMStartWork"] != DBNull.Value) serviceInfo.DateMStartWork = (DateTime)dr["DateMStartWork"];
                if (dr["DateMFinishW"] != DBNull.Value) serviceInfo.DateMFinishW = (DateTime)dr["DateMFinishW"];
                if (dr["EisarID"] != DBNull.Value) serviceInfo.EisarId = (short)dr["EisarID"];
                if (dr["Hid"] != DBNull.Value) serviceInfo.Hid = (int)dr["Hid"];
                if (dr["HType"] != DBNull.Value) serviceInfo.HType = (short)dr["HType"];
                if (dr["Type"] != DBNull.Value) serviceInfo.Type = (short)dr["Type"];
                if (dr["FullCode"] != DBNull.Value) serviceInfo.FullCode = dr["FullCode"].ToString();
                if (dr["St"] != DBNull.Value) serviceInfo.St = (bool)dr["St"];
                if (dr["Guid"] != DBNull.Value) serviceInfo.Guid = (Guid)dr["Guid"];
                if (dr["PicPath"] != DBNull.Value) serviceInfo.PicPath = dr["PicPath"].ToString();
                if (dr["MTavalod"] != DBNull.Value) serviceInfo.MTavalod = dr["MTavalod"].ToString();
                if (dr["UserName"] != DBNull.Value) serviceInfo.UserName = dr["UserName"].ToString();
                if (dr["HashPassword"] != DBNull.Value) serviceInfo.HashPassword = (byte[])dr["HashPassword"];
                if (dr["LatinFullName"] != DBNull.Value) serviceInfo.LatinFullName = dr["LatinFullName"].ToString();
                return serviceInfo;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Logs through Error and rethrows. GetAsync's own handler then catches the same
                // exception and applies its message check and logging.
                WebErrorLog.Instance.Error(ex);
                throw;
            }
        }

        #endregion Private
    }
}
