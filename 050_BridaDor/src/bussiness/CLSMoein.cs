/*
 * Reads and writes Moein records for a department through SQL Server stored procedures, turning
 * result rows into WebMoein objects and objects into procedure parameters. Every read, whether by
 * Guid, by modified date or by hash partition, builds its objects with LoadData, which prefers the
 * JSON kept in SerializedData over the separate columns. Writes go through the private per-record
 * SaveAsync, which holds a semaphore keyed by the record's Guid, runs the save procedure and then
 * records delivery status. The list form of SaveAsync feeds records to it one at a time on a
 * single shared connection, and the web-service form maps a WebHesabTree into a WebMoein and goes
 * through the list form. One shared instance is reached through MoeinInstance.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Data;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Assistance;
using System.Threading;
using baseDALLayer = WebHesabDAL;
using Json = PacketParser.Json;
using Utilities = PacketParser.Utilities;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Implements Server.Core.IDalMoein. The instance keeps no fields of its own, so the only state
    /// shared between calls is the static lock pool below.
    /// </summary>
    public class ClsMoein : Server.Core.IDalMoein
    {
        #region consts

        /// <summary>
        /// Static, so it is shared by every caller in the process. Saves ask it for a semaphore
        /// keyed by the record's Guid, so two saves of the same Guid run one after the other while
        /// saves of different Guids can overlap.
        /// </summary>
        private static BaseLocks _databaseSemaphore = new BaseLocks(60);

        #endregion



        /// <summary>
        /// Reads the reader's current row only and never advances it. Returns null after logging
        /// when anything in the row cannot be read. The GetAllAsync forms drop such rows, and
        /// GetAsync passes the null on to its caller.
        /// </summary>
        private WebMoein LoadData(SqlDataReader dr, bool loadGardeshHesab)
        {
            using (new JaegerMonitor("LoadData"))
	        {
	            WebMoein retMoein = null;
	            try
	            { 
					retMoein = new WebMoein();
	                #region Check Serialize 
				    // When SerializedData holds an object with a non-empty Name, that object is
				    // returned and the columns below are ignored apart from GardeshHesab. GardeshHesab
				    // is never part of that JSON, so it is read from its own column when loadGardeshHesab is set.
				    if (dr["SerializedData"] != DBNull.Value && !String.IsNullOrEmpty(dr["SerializedData"].ToString()))
	                {
	                    // If FromString returns null or an object with an empty Name, the column
	                    // reads below are used instead. If it throws, the catch returns null for
	                    // the whole row and the columns are not tried.
	                    var tempMoein = PacketParser.Entities.Serializable<WebMoein>.FromString(dr["SerializedData"].ToString());
	                    if (tempMoein != null)
	                        if (!String.IsNullOrEmpty(tempMoein.Name))
	                        {
	                            if (loadGardeshHesab && dr["GardeshHesab"] != DBNull.Value)
	                                tempMoein.GardeshHesab = (byte[])dr["GardeshHesab"];
	                            return tempMoein;
	                        }
	                }
				    #endregion
				    #region Read Fields
				    

	            // Each column is copied only when it is not DBNull, so a NULL column leaves the
	            // property at the value a new WebMoein starts with.
	            if (dr["Guid"] != DBNull.Value)
                    retMoein.Guid = (Guid)dr["GUID"];
				  			 

	            // Account and Code are read through ToString and the Utilities parsers, with 0 as
	            // the fallback when the text cannot be parsed.
	            if (dr["Account"] != DBNull.Value)
                    retMoein.Account = Utilities.ParseToDecimal(dr["Account"].ToString(), 0.0000000M);

				  			 

	            if (dr["Code"] != DBNull.Value)
                    retMoein.Code = Utilities.ParseToLong(dr["Code"].ToString(), 0);

				  			 

	            if (dr["DateM"] != DBNull.Value)
                    retMoein.DateM = (DateTime)dr["DateM"];
				  			 

	            if (dr["Description"] != DBNull.Value)
                    retMoein.Description = dr["Description"].ToString();
				  			 

	            if (dr["Modified"] != DBNull.Value)
                    retMoein.Modified = (DateTime)dr["Modified"];
				  			 

	            if (dr["Name"] != DBNull.Value)
                    retMoein.Name = dr["Name"].ToString();
				  			 

	            if (dr["Status"] != DBNull.Value)
                    retMoein.Status = (bool)dr["Status"];
				  			 

	            if (dr["System"] != DBNull.Value)
                    retMoein.System = (bool)dr["System"];
				  			 

	            if (dr["KolGuid"] != DBNull.Value)
                    retMoein.KolGuid = (Guid)dr["KolGuid"];
				  			 

	            // Mahiat and ServerStatus are stored as numbers and cast to their enums. Text that
	            // cannot be parsed becomes 0 before the cast.
	            if (dr["Mahiat"] != DBNull.Value)
                    retMoein.Mahiat = (ENMahiat)Utilities.ParseToShort(dr["Mahiat"].ToString(), 0);
				  			 

	            if (dr["Peygiri"] != DBNull.Value)
                    retMoein.Peygiri = (bool)dr["Peygiri"];
				  			 

	            if (dr["Tedadi"] != DBNull.Value)
                    retMoein.Tedadi = (bool)dr["Tedadi"];
				  			 

	            if (dr["ServerStatus"] != DBNull.Value)
                    retMoein.ServerStatus = (ServerStatusForClient)Utilities.ParseToShort(dr["ServerStatus"].ToString(), 0);


	            // The byte array is read only when the caller asks for it. Otherwise GardeshHesab
	            // keeps its default even when the column holds data.
	            if (loadGardeshHesab)
	                if (dr["GardeshHesab"] != DBNull.Value)
	                    retMoein.GardeshHesab = (byte[])dr["GardeshHesab"];


	            if (dr["DeliveryDate"] != DBNull.Value)
	                retMoein.DeliveryDate = (DateTime)dr["DeliveryDate"];
				  			 

	            if (dr["DeliveryId"] != DBNull.Value)
                    retMoein.DeliveryId = (int)dr["DeliveryId"];
				  			 

	            if (dr["DeliveryMessage"] != DBNull.Value)
                    retMoein.DeliveryMessage = dr["DeliveryMessage"].ToString();
				  			 

	            if (dr["DeliveryShortMessage"] != DBNull.Value)
                    retMoein.DeliveryShortMessage = dr["DeliveryShortMessage"].ToString();
				  				
				    #endregion
	            }
	            catch (Exception ex)
				{
	                // Errors are logged here and do not reach the caller, which sees only the
	                // null.
	                WebErrorLog.ErrorLogInstance.StartLog(ex, "LoadData(datareader) ");
	                return null;
				}
	            return retMoein;
	        }
		}
		/// <summary>
		/// Runs sp_Web_Moein_DeleteDep for the department. Returns true when the procedure ran
		/// without throwing, which does not show whether any rows were removed, and false after
		/// logging any exception.
		/// </summary>
		public bool DeleteByDepId(short depId)
		{
		    var retVal =	new ReturnedSaveFuncInfo();
		    using (new JaegerMonitor("DeleteByDepId"))
		    {
                    try
                    {
                        using (var cn = new SqlConnection(baseDALLayer.ClsConnection.ConnectionString))
                        using (SqlCommand cmd = new SqlCommand("sp_Web_Moein_DeleteDep", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("DepID", depId);
                            cn.Open();
                            cmd.ExecuteNonQuery();
                            cn.Close();
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                        return false;
                    }
		    }

		}

		/// <summary>
        /// ذخیره تعداد متعددی موجودیت در سرور
        /// </summary>
        /// <param name="DepId"></param>
        /// <param name="lst">موجودیت هایی که باید ذخیره شوند</param>
		/// <param name="token"></param>
        /// <returns>موجودیت هایی که با موفقیت در سرور ذخیره شدند</returns>
        public async Task<List<SaveResponse>> SaveAsync(short DepId,long hashId, ENSource source, List<WebMoein> lst, CancellationToken token)
        {
            // Opens one connection for the whole list and saves the items in list order, awaiting
            // each one before the next. Null items are skipped and add no response, so the result
            // can be shorter than lst. Cancellation and other exceptions leave this method, the
            // others after being logged, so the caller gets no responses even though earlier items
            // are already saved.
            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
			    var ret = new List<SaveResponse>();
			    try
			    {
		                using (SqlConnection cn = new SqlConnection(baseDALLayer.ClsConnection.ConnectionString))
		                {
		                    cn.Open();
		                    foreach (WebMoein item in lst)
		                    {
		                        if (item == null)
		                            continue;
		                        // Cancellation is checked before each item, so items already saved
		                        // stay saved when the token fires partway through the list.
		                        token.ThrowIfCancellationRequested();
		                        // The per-record save turns an ordinary failure, after its
		                        // retries, into a SaveResponse with SaveResultStatus false. A
		                        // single bad record therefore does not stop the rest of the list.
		                        ret.Add(await SaveAsync(cn, item, DepId, hashId, source, token));
                        }
						cn.Close();
					}
			    }
			    catch (ThreadAbortException)
			    {
			        throw;
			    }
			    catch (OperationCanceledException)
			    {
			        throw;
			    }
			    catch (Exception ex)
			    {
			        WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, IEnumerable<WebMoein> list, CancellationToken token)");
					throw;
			    }
			    return ret;
		    }
		}


		/// <summary>
        /// دخیره یک موجودیت در دیتابیس
        /// </summary>
        /// <param name="Depid"></param>
		/// <param name="item"></param>
		/// <param name="cn"> اگر با ترانزکشن احتیاج به ذخیره باشد</param>
		/// <returns>موجودیت هایی که با موفقیت در سرور ذخیره شدند</returns>
        private async Task<SaveResponse> SaveAsync(SqlConnection cn, WebMoein item, short Depid,long hashid, ENSource source, CancellationToken token, short tryCount = 10)
        {

            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
	            // Taken before the try so the finally block can always release it. The wait below
	            // does not use the token, so a cancelled caller still waits for any earlier save
	            // of the same Guid.
	            var semaphore = await _databaseSemaphore.GetSemaphoreAsync(item.Guid.ToString());
				var ret = new SaveResponse();
				var released = false;
				
				try
				{
				    await semaphore.WaitAsync();
					// Sets the status on the caller's own object before serialization, so both the
					// ServerStatus column and the JSON carry SendOk for source Cs and Recived for
					// any other source.
					if (source == ENSource.Cs)
				        item.ServerStatus = ServerStatusForClient.SendOk;
				    else
				        item.ServerStatus = ServerStatusForClient.Recived;

				    using (SqlCommand cmd = new SqlCommand("[sp_Web_Moein_Save]", cn) { CommandType = CommandType.StoredProcedure })
				        {
				            token.ThrowIfCancellationRequested();

				            cmd.Parameters.AddWithValue("Guid", item.Guid);
				            cmd.Parameters.AddWithValue("DepID", Depid);
				            cmd.Parameters.AddWithValue("Description", item.Description ?? "");
				            cmd.Parameters.AddWithValue("Code", item.Code);
				            cmd.Parameters.AddWithValue("Name", item.Name ?? "");
				            cmd.Parameters.AddWithValue("Status", item.Status);
				            cmd.Parameters.AddWithValue("System", item.System);
				            cmd.Parameters.AddWithValue("Account", item.Account);
				            cmd.Parameters.AddWithValue("DateM", item.DateM);
				            // CodeKol is always sent as 0. The link to the Kol record is carried
				            // by KolGuid.
				            cmd.Parameters.AddWithValue("CodeKol", 0);
				            cmd.Parameters.AddWithValue("KolGuid", item.KolGuid);
				            cmd.Parameters.AddWithValue("Mahiat", item.Mahiat);
				            cmd.Parameters.AddWithValue("Peygiri", item.Peygiri);
				            cmd.Parameters.AddWithValue("Tedadi", item.Tedadi);
				            cmd.Parameters.AddWithValue("ServerStatus", item?.ServerStatus ?? ServerStatusForClient.NotDefined);
				            // The byte array is detached only while the JSON is built and then put
				            // back. Without the restore, both the caller's item and the
				            // GardeshHesab parameter further down would be null.
				            var gardesh = item.GardeshHesab;
				            item.GardeshHesab = null;
				            cmd.Parameters.AddWithValue("SerializedData", Json.ToStringJson(item) ?? "");
				            item.GardeshHesab = gardesh;
				            cmd.Parameters.AddWithValue("DeliveryId", item?.DeliveryId ?? 0);
				            cmd.Parameters.AddWithValue("DeliveryDate", item?.DeliveryDate ?? DateTime.Now);
				            cmd.Parameters.AddWithValue("DeliveryMessage", item?.DeliveryMessage ?? "");
				            cmd.Parameters.AddWithValue("DeliveryShortMessage", item?.DeliveryShortMessage ?? "");
				            cmd.Parameters.AddWithValue("GardeshHesab", item?.GardeshHesab);
				            token.ThrowIfCancellationRequested();
				            cmd.ExecuteNonQuery();
				            // The delivery step uses the same connection but runs outside any
				            // transaction. If it throws, the record is already written, and the
				            // retry runs the save procedure again. For source Cs the existing
				            // delivery info is updated; for any other source a new status row
				            // records the sender's hashid.
				            if (source == ENSource.Cs)
				                CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(Depid, cn, item.Guid, EntityPart.Moein, true,0,"","");
				            else
				            {
				                var entityDeliveryStatus = new WebEntitiesDeliveryStatus()
				                {
				                    Guid = item.Guid,
				                    DepId = Depid,
				                    SenderHashId = hashid,
				                    EntityPart = EntityPart.Moein
				                };
				                CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus,null, cn);
				            }
				            // HostRefrenced is the connection's HostPrefix followed by the Guid
				            // text, and ReferencedId is always 0 on success.
				            ret.HostRefrenced = baseDALLayer.ClsConnection.HostPrefix + item.Guid.ToString();
				            ret.ReferencedId = 0;
				            ret.Guid = item.Guid;
				            ret.Date = DateTime.Now;
				            ret.SaveResultStatus = true;
				            return ret;
				        }
				}
				catch (ThreadAbortException)
				{
				    throw;
				}
				catch (OperationCanceledException)
				{
				    throw;
				}
				catch (Exception ex)
				{
					// Only ordinary exceptions reach this branch, since thread aborts and
					// cancellations are rethrown above without a retry. The semaphore is released
					// before the one-second wait so other saves of the same Guid can go ahead
					// meanwhile. The released flag stops the finally block from releasing it a
					// second time.
					if (tryCount > 0)
					{ 
						semaphore.Release();
						released = true;
						await Task.Delay(1000);
						// Each failure waits one second and calls this method again with one less
						// try. With the default of 10, a record can be attempted 11 times, about
						// 10 seconds of waiting, before the failure is logged. This call hands
						// back the Guid's semaphore before the retry takes it again.
						return await SaveAsync(cn, item, Depid, hashid, source, token, (short)(tryCount - 1));
					}
					// Reached once the tries are used up, so the failure is logged once. The
					// exception message goes into both Message and Shortmessage, and HostRefrenced
					// stays unset.
					WebErrorLog.ErrorLogInstance.StartLog(ex, "");    
					    ret.Guid = item.Guid;
					    ret.Date = DateTime.Now;
					    ret.Message = ex.Message;
					    ret.SaveResultStatus = false;
					    ret.Shortmessage = ex.Message;
					return ret;
		    }
	            finally
	            {
					if (!released) semaphore.Release();
				}
				return ret;
		    }
		}
		/// <summary>
		/// Reads at most the first row for the Guid and department. Returns null when there is no
		/// row, when LoadData fails, or after logging any exception.
		/// </summary>
		public async Task<WebMoein> GetAsync(Guid guid, short depId, bool loadGardeshHesab)
		{
			    using (var monitor = new JaegerMonitor("GetAsync"))
				{
				    try
				    {
				        WebMoein ret = null;
				        using (SqlConnection cn = new SqlConnection(baseDALLayer.ClsConnection.ConnectionString))
				        {
				            using (SqlCommand cmd = new SqlCommand("sp_Web_Moein_SelectByGuid", cn) 
							{ CommandType = CommandType.StoredProcedure })
				            {
				                cmd.Parameters.AddWithValue("@DepID", depId);
				                cmd.Parameters.AddWithValue("@Guid", guid);
				                await cn.OpenAsync();
				                using (var dr = await cmd.ExecuteReaderAsync())
				                {
				                    if(await dr.ReadAsync())
				                      ret = LoadData(dr, loadGardeshHesab);
				                    cn.Close();
				                    return ret;
				                }
				            }
				        }

				    }
				    catch (Exception ex)
				    {
				        WebErrorLog.ErrorLogInstance.StartLog(ex, "");
				        return null;
					}
				}
		}



		/// <summary>
        /// گرفتن تمامی موجودیت ها با یک تاریخ آغاز مشخص
        /// </summary>
        /// <param name="DepId"></param>
        /// <param name="Modified">تاریخ آغاز</param>
		/// <param name="cancellationToken"></param>
        /// <returns>موجودیت هایی بعد از این تاریخ</returns>
        public async Task<List<WebMoein>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken, bool loadGardeshHesab)
        {
            using (var monitor = new JaegerMonitor("GetAll_Modified"))
            {
                try
					{
					    // AddWithValue maps a DateTime to SQL Server's datetime type, which cannot
					    // hold very early years. A value such as DateTime.MinValue, year 1, is
					    // therefore moved to 1900-01-01 before it is sent.
					    if (Modified.Year < 1900)
					        Modified = new DateTime(1900, 1, 1);
					    List<WebMoein> list = new List<WebMoein>();
                    using (SqlConnection cn = new SqlConnection(baseDALLayer.ClsConnection.ConnectionString))
					        {
					            SqlCommand cmd = new SqlCommand("sp_Web_Moein_SelectByModified", cn) { CommandType = CommandType.StoredProcedure };
					            cmd.Parameters.AddWithValue("@DepID", DepId);
					            cmd.Parameters.AddWithValue("@Modified", Modified);
                        await cn.OpenAsync(cancellationToken);
                        using (var dr = await cmd.ExecuteReaderAsync(cancellationToken))
								            {
									            // Rows LoadData cannot read are left out, so the
									            // list can be shorter than the result set.
									            // Cancellation gives null rather than a partial
									            // list: either the check below returns null, or
									            // ReadAsync throws and the catch returns null after
									            // logging.
									            while (await dr.ReadAsync(cancellationToken))
									            {
									                if (cancellationToken.IsCancellationRequested)
									                {
                                            cn.Close();
											                    return null;
									                }
                                        var item = LoadData(dr, loadGardeshHesab);
									                if (item != null)
									                    list.Add(item);
									            }
                                    cn.Close();
									        return list;
								        }
					        }
					    }
					    catch (Exception ex)
                {
                    // The logged Modified is the value after the 1900 adjustment.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{DepId}/Modified:{Modified}", "GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)");
                    return null;
                }
				}

            }


		/// <summary>
        /// گرفتن تمام موجودیت های یک قسمت مشخص در تقسیم بندی های صورت گرفته
        /// </summary>
        /// <param name="DepId"></param>
        /// <param name="hashId"></param>
        /// <param name="partitionId">قسمت موردنظر</param>
		/// <param name="cancellationToken"></param>
        /// <returns>موجودیت هایی که در این قسمت مشخص و تقسیم بندی قرار دارند</returns>
        public async Task<List<WebMoein>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken,bool loadGardeshHesab)
        {
            // Returns the records stored under one partition of the given hashId and department.
            // GetPartitions lists the partition ids found for the same pair.
            using (var monitor = new JaegerMonitor("GetAll_HashPartition"))
            {
                // Records the last step reached so the log message in the catch says where the
                // failure happened. For example, an exception from OpenAsync is logged as Line:8,
                // because line is set to 9 only after the connection opens. A failure while
                // closing is logged as Line:17, since the counter goes straight from 17 to 19.
                int line = 0;
                try
                {
                    line = 1;
                    List<WebMoein> list = new List<WebMoein>();
                    line = 2;
                    using (SqlConnection cn = new SqlConnection(baseDALLayer.ClsConnection.ConnectionString))
                    {
                        line = 3;
                        SqlCommand cmd = new SqlCommand("[sp_Web_Moein_SelectByPartition]", cn) { CommandType = CommandType.StoredProcedure };
                        line = 4;
                        // Cancellation here and inside the loop returns null without an exception
                        // or a log entry. A cancellation thrown by OpenAsync or ReadAsync is
                        // caught below, logged, and also gives null.
                        if(cancellationToken.IsCancellationRequested)
                            return null;
                        line = 5;
                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        line = 6;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        line = 7;
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        line = 8;
                        await cn.OpenAsync(cancellationToken);
                        line = 9;
                        using (var dr = await cmd.ExecuteReaderAsync(cancellationToken))
                        {
                            line = 10;
                            while (!dr.IsClosed && await dr.ReadAsync(cancellationToken))
                            {
                                line = 11;
                                if (cancellationToken.IsCancellationRequested)
                                    return null;
                                line = 12;
                                var temp = LoadData(dr, loadGardeshHesab);
                                line = 13;
                                if (temp != null)
                                {
                                    line = 14;
                                    list.Add(temp);
                                    line = 15;
                                }
                                line = 16;
							}
                            line = 17;
                            dr.Close();
                            cn.Close();
                            line = 19;
                            return list;
                        }


                    }

                }
                catch (Exception ex)
                {
                    // Besides the step number, the message includes an exec line with the three
                    // values, so the same query can be run again by hand.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line} GetAll_HashPartition hashId:{HashId}/DepId:{DepId}/PartitionId:{partitionId} exec sp_Web_Moein_SelectByPartition {HashId} {DepId} {partitionId}");
                    return null;
                }
            }
        }

        /// <summary>
        /// گرفتن قسمت های ممکن برای یک هش ریشه مشخص
        /// </summary>
        /// <param name="DepId"></param>
        /// <param name="hashId"></param>
		/// <param name="cancellationToken"></param>
        /// <returns>لیست قسمت های قابل استفاده</returns>
        public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            // Synchronous: each row's first column is parsed as a short. NULL cells are skipped
            // and text that cannot be parsed becomes 0. Cancellation is checked after each row is
            // read and is thrown to the caller without logging. Any other error is logged and
            // gives null.
            using (var monitor = new JaegerMonitor("GetPartitions"))
            {
                try
                {
				    List<short> list = new List<short>();
                    using (SqlConnection cn = new SqlConnection(baseDALLayer.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Moein_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                if (dr[0] != DBNull.Value)
                                    list.Add(Utilities.ParseToShort(dr[0].ToString(), 0));
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }
                    return list;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return null;
                }
            }
        }
        #region Web Services Support

        /// <summary>
        /// دخیره یک موجودیت در دیتابیس
        /// </summary>
		/// <param name="item">موجودیت مورد نظر  </param>
		/// <param name="token"></param>
		/// <returns>موجودیت هایی که با موفقیت در سرور ذخیره شدند</returns>
        internal async Task<ReturnedSaveFuncInfo> SaveAsync(short depid, long hashId, ENSource source, WebHesabTree item, CancellationToken token)
        {
            // Copies a WebHesabTree into a new WebMoein. Code is parsed from text with 0 as the
            // fallback, GardeshTafsili goes to Gardesh rather than GardeshHesab, and the delivery
            // fields are reset. The ServerStatus of 0 set here is overwritten by the per-record
            // save according to source.
            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
			    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			    try
			    {
			        var tempMoein = new WebMoein()
			        {
			            Account = item.Account,
			            Code = Utilities.ParseToInt(item.Code, 0),
			            DateM = item.DateM,
			            DeliveryDate = DateTime.Now,
			            DeliveryId = 0,
			            DeliveryMessage = "",
			            DeliveryShortMessage = "",
			            Description = item.Description,
			            Gardesh = item.GardeshTafsili,
			            Guid = item.Guid,
			            HostRefrenced = "",           //در خود متد مشخص می شود
			            Mahiat = item.Mahiat,
			            Modified = item.Modified,
			            Name = item.Name,
			            ServerStatus = 0,
			            Status = item.Status,
			            System = item.System,
			            KolGuid = item.KolGuid,
			            Peygiri = item.Peygiri,
			            Tedadi = item.Tedadi
			        };
			        // Goes through the list SaveAsync, so the per-Guid semaphore and the retries
			        // apply. Each failed response becomes an error through AddError. Exceptions,
			        // cancellation included, are caught below and stored with AddReturnedValue, so
			        // this method reports them instead of throwing.
			        List<SaveResponse> saveResponse = await SaveAsync(depid, hashId, source, new List<WebMoein>() {tempMoein},token);
			        foreach (var res in saveResponse) 
			           if (!res.SaveResultStatus)
							ret.AddError(res.Message);
			    }
			    catch (Exception ex)
			    {
			        ret.AddReturnedValue(ex);
			        WebErrorLog.ErrorLogInstance.StartLog(ex, "");
				}
			    return ret;
		    }
		}

        #endregion

        #region Singleton

        /// <summary>
        /// The instance lives in a nested class. Its explicit static constructor keeps the type
        /// from being marked beforefieldinit, so the instance is created on the first read of
        /// MoeinInstance.
        /// </summary>
        public static ClsMoein MoeinInstance => NestedMoein.MoeinInstance;
	    class NestedMoein
	    {
		    static NestedMoein() {}
		    internal static readonly ClsMoein MoeinInstance = new ClsMoein();
	    }

	    #endregion
	    
		// The interface's members in the form it names them (async), over the class's own members above.
		Task<List<short>> global::Server.Core.IDalMoein.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(DepId, hashId, cancellationToken));
	}
}
