/*
 * Reads, saves and deletes order records through stored procedures, keeping each order's full
 * content in a SerializedData column beside its key columns. Every read path hands its rows to the
 * private reader-based LoadDataAsync, which deserializes the order, drops it when it fails
 * validation or has no positive sum, and then runs FixAsync to fill numeric ids from Guids.
 * SaveAsync takes a lock keyed by the order Guid, looks up any stored row with that Guid, fixes
 * and validates the item, then writes the header and its detail lines in one ReadCommitted
 * transaction, retrying the whole save on failure. Temporary orders are kept per customer Guid and
 * read and written separately. One shared instance is exposed through OrderInstance, and explicit
 * IDalOrder members map the interface onto the class's own queries.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;
using Server.Core;
using Newtonsoft.Json;

namespace BridaDor.bussiness
{
	/// <summary>
	/// Holds no instance fields; its only shared state is the static lock set and the singleton
	/// below.
	/// </summary>
	public class ClsOrder : IDalOrder
	{
		public ClsOrder()
		{
		}

		/// <summary>
		/// Loads one order by numeric id within a department. It returns null when no row matches,
		/// when the row is rejected by the reader-based overload, or when any exception is logged
		/// here.
		/// </summary>
		public async Task<WebOrder> LoadDataAsync(short depId, int Id)
		{
			WebOrder ret = null;
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						// Runs synchronously even though the method is async; only the row
						// conversion is awaited.
						SqlCommand cmd = new SqlCommand("[sp_Web_PishFactors_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
						cmd.Parameters.AddWithValue("Id", Id);
						cmd.Parameters.AddWithValue("DepId", depId);
						cn.Open();
						using (SqlDataReader dr = cmd.ExecuteReader())
						{
							if (dr.Read()) ret = await LoadDataAsync(depId, dr);
							dr.Close();
							cn.Close();
						}
					}
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
				return ret;
			}
		}

		/// <summary>
		/// Same as the Guid overload of LoadDataAsync; kept as the public name for Guid lookups.
		/// </summary>
		public async Task<WebOrder> GetAsync(short depId, Guid GUID)
		{
			return await LoadDataAsync(depId, GUID);
		}

		/// <summary>
		/// Guid counterpart of the id overload, using async open, execute and read; the same null
		/// results apply.
		/// </summary>
		public async Task<WebOrder> LoadDataAsync(short depId, Guid GUID)
		{
			WebOrder ret = null;
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_PishFactors_SelectRow_ByGUID]", cn) { CommandType = CommandType.StoredProcedure };
						cmd.Parameters.AddWithValue("GUID", GUID);
						cmd.Parameters.AddWithValue("DepID", depId);
						await cn.OpenAsync();
						using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
						{
							if (await dr.ReadAsync()) ret = await LoadDataAsync(depId, dr);
							cn.Close();
						}
					}
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
				return ret;
			}
		}

		/// <summary>
		/// Turns the reader's current row into an order. The HId and Type columns are kept aside
		/// because FixAsync uses them to find the account when the order carries no TafsilId. When
		/// SerializedData is present, the deserialized order replaces the new one. When
		/// SerializedData is empty, the result is a bare WebOrder holding only the row ID, and it
		/// still goes through FixAsync. Any exception gives null.
		/// </summary>
		private async Task<WebOrder> LoadDataAsync(short depId, SqlDataReader dr)
		{
			var ret = new WebOrder();
			int hid = 0;
			short htype = 0;
			try
			{
				// A DBNull HId leaves hid at 0, and FixAsync only looks an account up by HId when
				// hid is above 0.
				if (dr["HId"] != DBNull.Value) hid = (int)dr["HId"];
				if (dr["Type"] != DBNull.Value) htype = (short)dr["Type"];
				ret.Id = (int)dr["ID"];
				if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
				{
					ret = Serializable<WebOrder>.FromString(dr["SerializedData"].ToString());
					if (ret != null)
					{
						// Serialized orders without a positive Id take the row's ID instead. For
						// example, a serialized Id of 0 on row 57 gives Id 57.
						if (!(ret.Id > 0))
						{
							ret.Id = Utilities.ParseToInt(dr["ID"].ToString());
						}
						// Orders with validation errors or a Sum of 0 or less are returned as
						// null, so callers see them the same as a missing row.
						if (ret.CheckValidation().HasError || ret.Sum <= 0) ret = null;
					}
				}
			}
			catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); ret = null; }
			finally
			{
				// Runs after both success and failure, but only for a non-null result. An
				// exception thrown by FixAsync here is not caught by the catch above.
				if (ret != null) await FixAsync(depId, ret, hid, htype);
			}
			return ret;
		}

		/// <summary>
		/// Removes every detail line of the order inside the caller's transaction. Errors are
		/// logged and rethrown so the caller can roll back.
		/// </summary>
		public static bool DeleteAghlam(SqlTransaction tr, int Id)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					SqlCommand cmd = new SqlCommand("[sp_Web_PishFactors_Details_DeleteAghlam]", tr.Connection, tr)
					{ CommandType = CommandType.StoredProcedure };
					cmd.Parameters.AddWithValue("ID", Id);
					cmd.ExecuteNonQuery();
					return true;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}

		/// <summary>
		/// A second set of per-Guid locks, static and so shared by all instances, held only around
		/// the header write in the private SaveAsync.
		/// </summary>
		private static BaseLocks _databaseSemaphore = new BaseLocks(60);
		/// <summary>
		/// Saves a full order with its detail lines. New or existing is decided only by looking up
		/// the order Guid, never by the Id the caller sends. Validation failures come back in the
		/// result without throwing, and so do failures left after the last retry.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> SaveAsync(WebContextHolder context, short depId, long hashId, int userDptId, Guid userAccGuid, ENSource source, WebOrder item, bool DeleteTempOrder, short tryCount = 10)
		{
			// Marks the item as not delivered and clears its ids (ReferencedId -1, DeliveryId 0,
			// Id 0). The first argument goes to DeliveryShortMessage and the second to
			// DeliveryMessage.
			void rr(string message, string shortMessage)
			{
				try
				{
					item.DeliveryShortMessage = message; item.DeliveryMessage = shortMessage; item.DeliveryStatus = false; item.ReferencedId = -1; item.DeliveryId = 0; item.Id = 0;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
			}
			var ret = new ReturnedSaveFuncInfo();
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				// The lock is keyed by the order Guid, so two saves of the same order run one
				// after the other while saves of different orders run in parallel. The retry
				// path releases it before retrying; the finally below releases it on every other
				// path, including the early returns.
				SemaphoreSlim semaphore = await Locks.LocksInstance.GetSemaphoreAsync(item.Guid.ToString());
				var released = false;
				try
				{
					try
					{
						// Set on every attempt, so a retried save carries the time of its last
						// attempt.
						item.DateSabt = DateTime.Now;
						await semaphore.WaitAsync();
						if (depId <= 0 || hashId <= 0)
						{
							ret.AddReturnedValue(ReturnedState.Error, $"شناسه دپارتمان و یا شناسه هش نامعتبر است//{nameof(depId)}:{depId}//{nameof(hashId)}:{hashId}");
							return ret;
						}

						// Cleared so that a caller's Id, or one left over from an earlier attempt,
						// cannot decide whether the row is new. The Guid lookup below sets it
						// again.
						item.Id = 0;
						// Null here means no stored row, or a stored row that the reader-based
						// LoadDataAsync rejected. Either way the item is saved as a new order.
						WebOrder order = await LoadDataAsync(depId, item.Guid);
						// Ids are filled from Guids before validation, so validation sees the
						// resolved TafsilId, MoeinId, DepotId and ProductId.
						await FixAsync(depId, item);
						ret.AddReturnedValue(item.CheckValidation());
						if (ret.HasError)
						{
							rr(ret.ErrorMessage, ret.InformationMessage);
							return ret;
						}

						using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
						{
							cn.Open();
							// Temp deletion, detail deletion, the header, each detail line and the
							// delivery status all commit or roll back together.
							using (SqlTransaction tr = cn.BeginTransaction(IsolationLevel.ReadCommitted))
							{
								try
								{
									// Temporary orders are keyed by the customer Guid, so this
									// clears that customer's draft.
									if (DeleteTempOrder) DeleteTemp(depId, item.TafsilGuid, tr);
									// An existing order keeps its stored Id. Its old detail lines
									// are deleted only when the incoming item brings lines of its
									// own, so a header-only save leaves the old lines in place.
									if (order != null && order.Id > 0)
									{
										item.Id = order.Id;
										if (item.ListKala?.Count > 0) DeleteAghlam(tr, item.Id);
									}
									else SendSMSSell(item, depId);
									// True only when no stored row was found. The user's
									// last-saved number for this document type is then set from
									// the item's Id2. ZayeatForoosh and types not listed change
									// nothing, but the user is still saved.
									if (item.Id == 0)
									{
										WebUser user = await CLSUser.UserInstance.LoadDataAsync(userDptId);
										switch (item.FactorType)
										{

											case Document.SellBill:
												user.LastSaved.LastOrderSellId2 = item.Id2;
												if (item?.Reception?.Sum > 0) user.LastSaved.LastReceptionId2 = item.Reception.Id2;
												break;
											case Document.BuyBill:
												user.LastSaved.LastOrderBuyId2 = item.Id2;
												if (item?.Pardakht?.Sum > 0) user.LastSaved.LastPardakhtId2 = item.Pardakht.Id2;
												break;
											case Document.ReturnSellBill:
												user.LastSaved.LastOrderBackBuyId2 = item.Id2;
												if (item?.Reception?.Sum > 0) user.LastSaved.LastReceptionId2 = item.Reception.Id2;
												break;
											case Document.ReturnBuyBill:
												user.LastSaved.LastOrderBackSellId2 = item.Id2;
												if (item?.Pardakht?.Sum > 0) user.LastSaved.LastPardakhtId2 = item.Pardakht.Id2;
												break;
											case Document.ZayeatForoosh:
												break;
											case Document.PishFactorForoosh:
												user.LastSaved.LastPishFactorId2 = item.Id2;
												break;
											case Document.ZayeatKharidKhadamat:
												user.LastSaved.LastZayeatId2 = item.Id2;
												break;
											case Document.AmaniKala:
												user.LastSaved.LastAmaniKhorojId2 = item.Id2;
												break;
											case Document.AmanKala:
												user.LastSaved.LastAmaniKhorojId2 = item.Id2;
												break;
										}
										await CLSUser.UserInstance.SaveAsync(depId, user, "ClsOrder.SaveAsync");
										user = null;
									}

									// Writes the header and sets item.Id from the database. The
									// detail loop below needs that Id as the parent key, so this
									// call must come first.
									ret.AddReturnedValue(await SaveAsync(tr, item, depId, userDptId, userAccGuid), ReturnedState.Non);

									if (item.ListKala != null)
										foreach (WebOrderDetail kl in item.ListKala)
										{
											// rd points to the same object as ret, so each line's
											// result is added to the overall result.
											ReturnedSaveFuncInfo rd = ret;
											rd.AddReturnedValue(await ClsOrderDet.SaveAsync(tr, kl, item.Id), ReturnedState.Non);
											rd = null;
										}

									// Orders from any source other than Online get a
									// delivery-status record for this sender's hash, written
									// inside the same transaction.
									if (source != ENSource.Online)
									{
										var status = new WebEntitiesDeliveryStatus() { Guid = item.Guid, DepId = depId, SenderHashId = hashId, EntityPart = EntityPart.Reception };
										CLSEntitiesDeliveryStatus.Save(status, tr);
										status = null;
									}
								}
								catch { tr.Rollback(); cn.Close(); throw; }
								// Reached only when every step above succeeded; the item is then
								// marked delivered with empty messages.
								tr.Commit();
								cn.Close();
								item.DeliveryMessage = "";
								item.DeliveryShortMessage = "";
								item.DeliveryStatus = true;
							}
						}
					}
					catch (Exception ex)
					{
						// On any failure the whole save is retried up to tryCount more times after
						// a random pause of 200 to 4999 ms. The default of 10 allows at most 11
						// attempts. The random pause spreads out callers that collided on the same
						// rows. This call releases the order lock before the retry, which takes
						// it again inside the recursive call.
						if (tryCount > 0)
						{
							semaphore.Release();
							released = true;
							await Task.Delay(new Random().Next(200, 5000));
							return await SaveAsync(context, depId, hashId, userDptId, userAccGuid, source, item, DeleteTempOrder, --tryCount);
						}
						ret.AddReturnedValue(ex);
						rr(ex.Message, $"Save without transaction depid:{depId}/userDptId:{userDptId}/deleteTempOrder:{DeleteTempOrder}/Order:{item}");
						WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{depId}.HashId:{hashId}.userDptId:{userDptId}.Source:{source},Data:{item.ToString(false)}");
						ret.AddReturnedValue(ex);
					}
				}
				finally
				{
					if (!released) semaphore.Release();
				}
				return ret;
			}
		}

		/// <summary>
		/// به دلیل همزمانی باید به عنوان تراکنش موازی ذخیره شود
		/// </summary>
		private static async Task<ReturnedSaveFuncInfo> SaveAsync(SqlTransaction tr, WebOrder item, short DepId, int userDptId, Guid userAccGuid)
		{
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				SemaphoreSlim semaphore = await _databaseSemaphore.GetSemaphoreAsync(item.Guid.ToString());
				try
				{
					await semaphore.WaitAsync();
					using (SqlCommand cmd = new SqlCommand("[sp_Web_PishFactors_SaveSerializedData]", tr.Connection, tr) { CommandType = CommandType.StoredProcedure })
					{
						// Done before the parameters are built, so both the GUID parameter and the
						// serialized text carry the new Guid.
						if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
						SqlParameter[] parameters =
						{
						new SqlParameter("UserID",userDptId),
						new SqlParameter("DepId",DepId),
						new SqlParameter("ID2",item.Id2),
						new SqlParameter("Date",item.Date),

						new SqlParameter("TafsilId",item.TafsilId),
						new SqlParameter("TafsilGuid",item.TafsilGuid),
						new SqlParameter("MoeinId",item.MoeinId),
						new SqlParameter("Discount",item.Discount),
						new SqlParameter("Description",item.Description),
						new SqlParameter("Keraye",item.Keraye),

						new SqlParameter("UserACCGuid",item.UserAccGuid),

						new SqlParameter("FareMoeinId",item.FareMoeinId),
						new SqlParameter("FareTafsilId",item.FareTafsilId),

						new SqlParameter("FactorType",item.FactorType),

						new SqlParameter("PriceType",(short)item.PriceType),

						new SqlParameter("GUID",item.Guid),
						new SqlParameter("ReceptionGUID",item.ReceptionGuid),
						new SqlParameter("SanadST",(short)item.SanadSt),
						new SqlParameter("SanadNO",item.SanadNo),
						new SqlParameter("SanadType",(short)item.FactorType),
						new SqlParameter("BarnameNO",item.BarnameNo),

						new SqlParameter("printCount",item.PrintCount),
						new SqlParameter("PrintDate",item.PrintDate),

						new SqlParameter("BazaryabFullName",item.BazaryabFullName),
						new SqlParameter("TotalBazaryab",item.TotalBazaryab),
						new SqlParameter("CustomerFullName",item.CustomerFullName),
						new SqlParameter("SumKala",item.SumKala),
						new SqlParameter("SumKhadamat",SqlDbType.BigInt),
						new SqlParameter("TotalSum",item.TotalSum),
						new SqlParameter("B1",item.B1),
						new SqlParameter("B2",item.B2),
						new SqlParameter("B3",item.B3),
						new SqlParameter("B4",item.B4),
						new SqlParameter("B1HTreeID",item.B1TafsilId),
						new SqlParameter("B2HTreeID",item.B2TafsilId),
						new SqlParameter("B3HTreeID",item.B3TafsilId),
						new SqlParameter("B4HTreeID",item.B4TafsilId),
						new SqlParameter("B1MoeinId",item.B1MoeinId),
						new SqlParameter("B2MoeinId",item.B2MoeinId),
						new SqlParameter("B3MoeinId",item.B3MoeinId),
						new SqlParameter("B4MoeinId",item.B4MoeinId),

						new SqlParameter("AghsatGUID",item.AghsatGuid),

						new SqlParameter("TasvieDay",item.TasvieDay),
						new SqlParameter("Sum",item.Sum),
						new SqlParameter("DateSH",item.DateSh),
						new SqlParameter("FishNO",item.FishNo),
						new SqlParameter("Tax",item.Tax),

						new SqlParameter("TaxHTreeID",item.TaxHTreeId),

						new SqlParameter("Avarez",item.Avarez),
						
						new SqlParameter("AvarezHTreeID",item.AvarezHTreeId),
						
						new SqlParameter("Source",item.Source),
						new SqlParameter("LKSerial",item.LkSerial),
						new SqlParameter("HDDSerial",item.HddSerial),
						new SqlParameter("CpuSerial",item.CpuSerial),
						new SqlParameter("AndroidIme",item.AndroidIme),
						new SqlParameter("IP",item.Ip),
						new SqlParameter("SerializedData",item.ToString(false))
					};
						// Each parameter object is added one by one to this command's collection.
						foreach (SqlParameter VARIABLE in parameters) cmd.Parameters.Add(VARIABLE);

						// The procedure's first returned column must be an int. A DBNull or other
						// type throws, which rolls back the caller's transaction.
						item.Id = (int)cmd.ExecuteScalar();
						item.ReferencedId = item.Id;
						// HostRefrenced is the connection's HostPrefix followed by the id.
						item.HostRefrenced = ClsConnection.HostPrefix + item.ReferencedId;
					}
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(SqlTransaction tr, WebOrder item, short DepId, int userDptId, short userAccId)"); throw; }
				finally
				{
					semaphore.Release();
				}
			}
			return ret;
		}

		/// <summary>
		/// این روش در تراکنش های موازی باید رعایت شود
		/// </summary>
		public static bool DeleteTemp(short DepId, Guid CusGuid, SqlTransaction tr)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					SqlCommand cmd = new SqlCommand("[sp_Web_OrderTemp_Delete]", tr.Connection, tr)
					{ CommandType = CommandType.StoredProcedure };
					cmd.Parameters.AddWithValue("DepId", DepId);
					cmd.Parameters.AddWithValue("CusGuid", CusGuid);
					cmd.ExecuteNonQuery();
					return true;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}

		/// <summary>
		/// Three outcomes: null when no customer Guid is given or an error is logged, an empty
		/// WebOrder when no draft is stored, otherwise the deserialized draft.
		/// </summary>
		public WebOrder GetTemp(short depId, Guid? CusGuid)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				WebOrder ret = null;
				try
				{
					if (CusGuid == null) return null;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_OrderTemp_Get]", cn) { CommandType = CommandType.StoredProcedure };
						cmd.Parameters.AddWithValue("DepId", depId);
						cmd.Parameters.AddWithValue("CusGuid", CusGuid);
						cn.Open();
						using (SqlDataReader dr = cmd.ExecuteReader())
						{
							if (dr.Read()) ret = Serializable<WebOrder>.FromString(dr["SerializedData"].ToString());
							dr.Close();
							cn.Close();
						}
					}
					return ret ?? new WebOrder();
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return null; }
			}
		}

		/// <summary>
		/// Stores a customer's draft on its own connection, outside any transaction. Errors are
		/// returned inside the result, not thrown.
		/// </summary>
		public static ReturnedSaveFuncInfo SaveTemp(short DepId, Guid CustGuid, WebOrder order)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_OrderTemp_Save]", cn) { CommandType = CommandType.StoredProcedure };
						cmd.Parameters.AddWithValue("DepId", DepId);
						cmd.Parameters.AddWithValue("CusGuid", CustGuid);
						cmd.Parameters.AddWithValue("SerializedData", order.ToString(false));
						cn.Open();
						cmd.ExecuteNonQuery();
						cn.Close();
					}
					return new ReturnedSaveFuncInfo();
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return new ReturnedSaveFuncInfo(ex); }
			}
		}

		/// <summary>
		/// Deletes all orders of a department in one procedure call; errors are logged and
		/// rethrown.
		/// </summary>
		public static bool DeleteByDepID(short DepID)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("sp_Web_PishFactors_DeleteAll", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("DepId", DepID);
						cn.Open();
						cmd.ExecuteNonQuery();
						cn.Close();
					}
					return true;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}
		/// <summary>
		/// Parses the scalar result with int.Parse. Any failure, including a null result, is logged
		/// and gives 0.
		/// </summary>
		public static int CountByDepID(short DepID)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("", cn);
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = $"{DepID}";
						cn.Open();
						int ret= int.Parse(cmd.ExecuteScalar().ToString());
						cn.Close();
						return ret;
					}
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return 0; }
			}
		}
		/// <summary>
		/// Calls the synchronous SaveTemp with the connection's department; no awaited work happens
		/// here.
		/// </summary>
		async Task<ReturnedSaveFuncInfo> IDalOrder.SaveTempAsync(ConnectionData connection, Guid CustGuid, WebOrder Item)
		{
			return SaveTemp(connection.DepId, CustGuid, Item);
		}

		/// <summary>
		/// Fills the public SaveAsync from the connection and allows the full 10 retries.
		/// </summary>
		Task<ReturnedSaveFuncInfo> IDalOrder.SaveAsync(WebContextHolder context, ConnectionData connection, WebOrder item, bool DeleteTempOrder)
			=> SaveAsync(context, connection.DepId, connection.HashId, connection.UserId, connection.UserAccGuid, connection.Source, item, DeleteTempOrder, 10);

		/// <summary>
		/// Reads a department's orders through one list procedure. Readed asks for read rows,
		/// NotRead for unread rows, and any other status passes NULL for all rows. changeReadST is
		/// passed through to the procedure. The list can hold null entries for rows that
		/// LoadDataAsync rejected. A cancelled token or an error gives null rather than a partial
		/// list.
		/// </summary>
		public async Task<List<WebOrder>> GetNotDeliveredAsync(short depId, ReadStatus status, bool changeReadST, short top, System.Threading.CancellationToken token)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					List<WebOrder> list = new List<WebOrder>();
					bool? ReadST = null;
					if (status == ReadStatus.Readed) ReadST = true;
					else if (status == ReadStatus.NotRead) ReadST = false;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					using (SqlCommand cmd = new SqlCommand("sp_Web_PishFactors_SelectAll_Departman", cn) { CommandType = CommandType.StoredProcedure })
					{
						cmd.Parameters.AddWithValue("@DepID", depId);
						cmd.Parameters.AddWithValue("@ISRead", ReadST);
						cmd.Parameters.AddWithValue("@ChangeReadST", changeReadST);
						cmd.Parameters.AddWithValue("@Top", top);
						await cn.OpenAsync();
						using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
						{
							while (await dr.ReadAsync())
							{
								if (token.IsCancellationRequested) { cn.Close(); return null; }
								// ClsOrder holds no instance state, so going through the shared
								// instance behaves the same as calling this.
								WebOrder ret = await OrderInstance.LoadDataAsync(depId, dr);
								LoadDeliveryData(ret, dr);
								list.Add(ret);
							}
							cn.Close();
							return list;
						}
					}
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return null; }
			}
		}

		/// <summary>
		/// The referenced id is the numeric order id, so this is the id overload of LoadDataAsync
		/// under the connection's department.
		/// </summary>
		public async Task<WebOrder> GetNotDeliveredAsync(ConnectionData connection, int RefrencedId)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					return await LoadDataAsync(connection.DepId, RefrencedId);
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return null; }
			}
		}

		/// <summary>
		/// Copies the delivery columns that are not DBNull onto the order. A null order is skipped.
		/// An error is logged and leaves any fields set before it in place.
		/// </summary>
		internal void LoadDeliveryData(WebOrder ret, SqlDataReader dr)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					if (ret == null) return;
					if (dr["DeliveryStatus"] != DBNull.Value) ret.DeliveryStatus = (bool)dr["DeliveryStatus"];
					if (dr["Message"] != DBNull.Value) ret.DeliveryMessage = dr["Message"].ToString();
					if (dr["ShortMessage"] != DBNull.Value) ret.DeliveryShortMessage = dr["ShortMessage"].ToString();
					if (dr["DeliveryID"] != DBNull.Value) ret.DeliveryId = Utilities.ParseToInt(dr["DeliveryID"].ToString());
					if (dr["DeliveryDate"] != DBNull.Value) ret.DeliveryDate = (DateTime)dr["DeliveryDate"];
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
			}
		}

		/// <summary>
		/// Loads the department once and passes it to the admin and the user helpers in that order.
		/// Errors are logged and rethrown.
		/// </summary>
		static async Task SendSMSSell(WebOrder item, short DepId)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(DepId);
					SendSMS_Admin(dep, item);
					SendSMS_User(dep, item);
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}

		private static void SendSMS_Admin(WebDepartment clsDep, WebOrder item)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
			}
		}
		private static void SendSMS_User(WebDepartment clsDep, WebOrder item)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
			}
		}

		/// <summary>
		/// Sends the ids as one comma-separated string; for example, [3, 8, 15] becomes "3,8,15".
		/// Rejected rows appear as null entries, and errors are rethrown.
		/// </summary>
		public async Task<List<WebOrder>> GetAllAsync(short depId, List<int> IdS)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					List<WebOrder> list = new List<WebOrder>();
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					using (SqlCommand cmd = new SqlCommand("sp_web_PishFactors_SelectAll_ByIDS", cn) { CommandType = CommandType.StoredProcedure })
					{
						cmd.Parameters.AddWithValue("@RefrencedIDS", string.Join(",", IdS));
						await cn.OpenAsync();
						using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
						{
							while (await dr.ReadAsync())
								list.Add(await LoadDataAsync(depId, dr));
							cn.Close();
							return list;
						}
					}
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}

		/// <summary>
		/// Returns the Id column of the row selected by this id, or 0 when no row is found. Only
		/// the ID parameter is passed to the procedure.
		/// </summary>
		public static int GetDepId(int Id)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					int ret = 0;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_PishFactors_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
						cmd.Parameters.AddWithValue("ID", Id);
						cn.Open();
						using (SqlDataReader dr = cmd.ExecuteReader())
						{
							if (dr.Read()) ret = (int)dr["Id"];
							dr.Close();
							cn.Close();
						}
					}
					return ret;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}

		/// <summary>
		/// Guid counterpart: returns the Id column of the matching row, or 0 when none is found.
		/// </summary>
		public static int GetDepId(Guid GUID)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				try
				{
					int ret = 0;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_PishFactors_SelectRow_ByGUID]", cn) { CommandType = CommandType.StoredProcedure };
						cmd.Parameters.AddWithValue("Guid", GUID);
						cn.Open();
						using (SqlDataReader dr = cmd.ExecuteReader())
						{
							if (dr.Read()) ret = (int)dr["Id"];
							dr.Close();
							cn.Close();
						}
					}
					return ret;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
			}
		}

		/// <summary>
		/// Fills missing numeric ids from their Guids, or from hId and HType, and clears a Keraye
		/// that has no fare account. A null item throws before the try, so that error reaches the
		/// caller unlogged. Any later error is logged with lineno, the last step reached, and
		/// leaves the item partly fixed. A lookup that finds nothing gives 0.
		/// </summary>
		public async Task FixAsync(short depId, WebOrder item, int hId = 0, short HType = 0)
		{
			using (JaegerMonitor monitor=new JaegerMonitor())
			{
				int lineno = 0;
				if (item == null) throw new NoNullAllowedException($"داداش نال نفرست\r\ndepId:#D{depId}");
				try
				{
					{
						// Keraye needs a fare account. For example, Keraye 5000 with no
						// FareTafsilGuid and FareTafsilId 0 becomes 0, and a warning is logged for
						// every type except PishFactorForoosh.
						if (item.Keraye > 0 && (item.FareTafsilGuid ?? Guid.Empty) == Guid.Empty && item.FareTafsilId <= 0)
						{
							if (item.FactorType == Document.PishFactorForoosh)
								item.Keraye = 0;
							else
							{
								item.Keraye = 0;
								WebErrorLog.ErrorLogInstance.Warning($"order keraye is not valid//date:{item}");
							}
						}
						lineno = 1;
						if (item.TafsilId <= 0 && item.TafsilGuid != Guid.Empty)
							item.TafsilId = ClsHesabtree.HesabTreeInstance.LoadData(depId, item.TafsilGuid)?.Id ?? 0;
						lineno = 3;
						// The HId path is used only when the Guid lookup above found no account.
						// HType 0 is treated as a customer account.
						if (item.TafsilId <= 0 && hId > 0)
						{
							lineno = 4;
							if (HType == 0) HType = (short)HesabType.Customer;
							lineno = 5;
							WebHesabTree hes = ClsHesabtree.HesabTreeInstance.LoadData(depId, (HesabType)HType, hId);
							lineno = 6;
							item.TafsilId = hes?.Id ?? 0;
							lineno = 7;
							if (item.TafsilGuid == Guid.Empty) item.TafsilGuid = hes?.TafsilGuid ?? Guid.Empty;
							lineno = 8;
							hes = null;
						}
						lineno = 9;
						if (item.MoeinId <= 0 && item.MoeinGuid != Guid.Empty)
							item.MoeinId = ClsHesabtree.HesabTreeInstance.LoadData(depId, item.MoeinGuid)?.Id ?? 0;
						lineno = 13;
						// For each non-null line, a missing DepotId or ProductId is filled from
						// its Guid. A line with neither depot id nor depot Guid is only logged.
						if (item.ListKala?.Count > 0)
							foreach (WebOrderDetail detail in item.ListKala)
							{
								if (detail == null) continue;
								if (detail.DepotId <= 0 && (detail.DepotGuid == Guid.Empty)) WebErrorLog.ErrorLogInstance.StartLog($"Depot Unknown.DepId:{depId},Kala:{detail}");
								lineno = 20;
								if (detail.DepotId <= 0 && detail.DepotGuid != Guid.Empty)
									detail.DepotId = ClsDepot.LoadData(depId, detail.DepotGuid)?.Id ?? 0;
								lineno = 22;
								if (detail.ProductId <= 0 && detail.ProductGuid != Guid.Empty)
								{
									WebProduct product = await ClsProducts.ProductsInstance.GetAsync(depId, detail.ProductGuid);
									detail.ProductId = product?.Id ?? 0;
									product = null;
								}
								lineno = 24;
								lineno = 26;
							}
					}
					lineno = 30;
				}
				catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, $"OrderIsNull:{item == null}//FixOrder(short DepId, WebOrder item, int hId = 0, short HType = 0)//Line:{lineno}"); }
			}
		}

		/// <summary>
		/// One instance, created by the nested class and shared by every caller.
		/// </summary>
		public static ClsOrder OrderInstance => NestedOrder.OrderInstance;
		class NestedOrder { static internal readonly ClsOrder OrderInstance = new ClsOrder(); }
		// The interface's members in the form it names them (async), over the class's own members above.
		Task<WebOrder> global::Server.Core.IDalOrder.GetTempAsync(short depId, Guid orderGuid) => Task.FromResult<WebOrder>(GetTemp(depId, orderGuid));
		// A list of statuses reads one status, or all (Both) where it names more; only the orders modified since `modified`.
		async Task<List<WebOrder>> global::Server.Core.IDalOrder.GetAllAsync(short depId, List<ReadStatus> status, bool changeReadST, DateTime modified, CancellationToken token, int top)
			=> (await GetNotDeliveredAsync(depId, status.Count == 1 ? status[0] : ReadStatus.Both, changeReadST, (short)Math.Min(top, short.MaxValue), token))?.Where(o => o != null && o.Modified >= modified).ToList();
		// A request model's page: its status, changed since LastModified, without marking the orders read.
		async Task<List<WebOrder>> global::Server.Core.IDalOrder.GetAllAsync(short depId, PacketParser.DepartmentApiModel.RequestModel.OrderRequestModelcs filter, CancellationToken token)
			=> (await ((IDalOrder)this).GetAllAsync(depId, new List<ReadStatus> { filter.readStatus }, false, filter.LastModified, token, filter.Page * filter.PageSize))?.Skip((filter.Page - 1) * filter.PageSize).ToList();
		// The department's orders (its own list query, read flags left as they are) of one customer, and the one the shop's order id names.
		async Task<List<WebOrder>> global::Server.Core.IDalOrder.GetAllByTafsilGuidAsync(short depId, Guid tafsilGuid)
			=> (await GetNotDeliveredAsync(depId, ReadStatus.Both, false, short.MaxValue, default))?.Where(o => o != null && o.TafsilGuid == tafsilGuid).ToList();
		/// <summary>
		/// Searches the department's list query for all statuses with read flags unchanged, capped
		/// at 32767 rows. It returns the first order of the given type whose WooOrder id, as text,
		/// equals WpRefrencedId. Orders without a WooOrder never match.
		/// </summary>
		async Task<WebOrder> global::Server.Core.IDalOrder.LoadDataAsync(short depId, Document orderType, string WpRefrencedId)
			=> (await GetNotDeliveredAsync(depId, ReadStatus.Both, false, short.MaxValue, default))?.FirstOrDefault(o => o != null && o.FactorType == orderType && o.WooOrder?.Id.ToString() == WpRefrencedId);
	}
}
