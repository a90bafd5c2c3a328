// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable NotAccessedField.Local
// ReSharper disable UnusedAutoPropertyAccessor.Global

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.DAL;

namespace PayamakDAL.Business
{
	/// <summary>
	/// SmsOutBox holds one outgoing SMS row and the database operations around it. Instances are
	/// filled in one of three ways: from a typed DSSMS row, from a single-row select by id, or from
	/// a SqlDataReader row through the static LoadData used by NextMessageGsmAsync and GetAllAsync.
	/// SaveAsync and SaveWithRetAsync insert when ID is 0 and update otherwise. On insert they
	/// split a semicolon-separated Number into one row per accepted entry. DeleteAsync reuses
	/// SaveAsync after clearing ST. The static helpers each open their own connection, and errors
	/// are logged through WebErrorLog and turned into null, 0 or false instead of being thrown.
	/// </summary>
	public class SmsOutBox : SMSBase
	{
		/// <summary>
		/// Any failure inside LoadData(id) is logged there, so the caller gets an object that may
		/// still hold only default values.
		/// </summary>
		public SmsOutBox(int id)
		{
			try
			{
				LoadData(id);
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		/// <summary>
		/// Copies row `index` of ds.SMSOutBox into the new object; NextMessage calls this once per
		/// returned row.
		/// </summary>
		public SmsOutBox(DSSMS ds, int index)
		{
			try
			{
				LoadData(ds, index);
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		private void LoadData(DSSMS ds, int index)
		{
			try
			{
				// Guards against an index past the end: with 3 rows, index 3 gives 2 < 3 and
				// returns, leaving every property at its default.
				if (ds.SMSOutBox.Rows.Count - 1 < index)
				{
					return;
				}
				DateM = ds.SMSOutBox[index].DateM;
				// A null DeletedItemsID or DraftID becomes 0, the same value the insert paths in
				// SaveAsync write for these columns.
				DeletedItemsId = !ds.SMSOutBox[index].IsDeletedItemsIDNull() ? ds.SMSOutBox[index].DeletedItemsID : 0;
				DraftId = !ds.SMSOutBox[index].IsDraftIDNull() ? ds.SMSOutBox[index].DraftID : 0;
				ID = ds.SMSOutBox[index].ID;
				Message = ds.SMSOutBox[index].Message;
				Number = ds.SMSOutBox[index].Number;
				Priority = ds.SMSOutBox[index].Priority;
				// RStr2 stores the delivery flag as text because the save paths write
				// Delivery.ToString(), which is "True" or "False". The lower-case compare reads
				// either back, and null or any other text gives false.
				if (!ds.SMSOutBox[index].IsRStr2Null())
				{
					if (ds.SMSOutBox[index].RStr2.ToString().ToLower() == "true")
					{
						Delivery = true;
					}
					else if (ds.SMSOutBox[index].RStr2.ToString().ToLower() == "false")
					{
						Delivery = false;
					}
					else
					{
						Delivery = false;
					}
				}
				else
				{
					Delivery = false;
				}
				// RStr3, RStr4 and RStr5 map to RefrenceAccountId, Rstr4 and Rstr5, with null read
				// as an empty string so later Text.FixString calls get a string.
				RefrenceAccountId = !ds.SMSOutBox[index].IsRStr3Null() ? ds.SMSOutBox[index].RStr3 : "";
				Rstr4 = !ds.SMSOutBox[index].IsRStr4Null() ? ds.SMSOutBox[index].RStr4 : "";
				Rstr5 = !ds.SMSOutBox[index].IsRStr5Null() ? ds.SMSOutBox[index].RStr5 : "";
				// When the column is null, SchadulingM keeps its initializer value, the time this
				// object was constructed. SentBoxId, SenderNumber and RefrencedId below likewise
				// keep 0 or "" on null.
				if (!ds.SMSOutBox[index].IsSchadulingDateMNull())
				{
					SchadulingM = ds.SMSOutBox[index].SchadulingDateM;
				}
				// A plain cast with no range check, so a stored number that matches no
				// SMSSchadulingType member becomes an unnamed enum value instead of failing.
				SchadulingType = (SMSSchadulingType)ds.SMSOutBox[index].SchadulingType;
				if (!ds.SMSOutBox[index].IsSentBoxIDNull())
				{
					SentBoxId = ds.SMSOutBox[index].SentBoxID;
				}
				ST = ds.SMSOutBox[index].ST;
				if (!ds.SMSOutBox[index].IsSenderNumberNull())
				{
					SenderNumber = ds.SMSOutBox[index].SenderNumber;
				}
				if (!ds.SMSOutBox[index].IsRefrencedIDNull())
				{
					RefrencedId = ds.SMSOutBox[index].RefrencedID;
				}
				AccountId = ds.SMSOutBox[index].AccountID;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		/// <summary>
		/// Builds an instance from only part of the current reader row: DateM, ID, Message, Number,
		/// Priority, DeletedItemsID, ST and AccountId. Other properties keep their defaults, so
		/// SchadulingM is the load time and Delivery is false. The direct casts need datetime, int,
		/// smallint and bit columns; a type mismatch or a missing column throws, is logged, and
		/// yields null, which GetAllAsync skips.
		/// </summary>
		private static SmsOutBox LoadData(SqlDataReader Reader)
		{
			var ret = new SmsOutBox();
			try
			{
				ret.DateM = (DateTime) Reader["DateM"];
				ret.ID = (int) Reader["ID"];
				ret.Message = Reader["Message"].ToString();
				ret.Number = Reader["Number"].ToString();
				ret.Priority = (short) Reader["Priority"];
				if (Reader["DeletedItemsID"] != DBNull.Value)
				{
					ret.DeletedItemsId = (int) Reader["DeletedItemsID"];
				}
				ret.ST = (bool) Reader["ST"];
				ret.AccountId = (int) Reader["AccountId"];
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return null;
			}
			return ret;
		}
		public SmsOutBox(string message, string number)
		{
			try
			{
				Number = number;
				Message = message;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		public SmsOutBox(string message, string number, short priority)
		{
			try
			{
				Message = message;
				Number = number;
				Priority = priority;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		/// <summary>
		/// Sets SchadulingM explicitly, replacing the DateTime.Now default that the shorter
		/// constructors leave in place.
		/// </summary>
		public SmsOutBox(string message, string number, short priority, DateTime schedulingM)
		{
			try
			{
				Message = message;
				Number = number;
				Priority = priority;
				SchadulingM = schedulingM;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		/// <summary>
		/// AccountId matters when senderNumber is empty: SaveAsync then looks up the account to
		/// fill SenderNumber.
		/// </summary>
		public SmsOutBox(string message, string number, string senderNumber, int refrencedId = 0, int accountId = 0)
		{
			try
			{
				Number = number;
				Message = message;
				AccountId = accountId;
				SenderNumber = senderNumber;
				RefrencedId = refrencedId;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		public SmsOutBox(string message, string number, bool delivery, short priority, DateTime schadulingM)
		{
			try
			{
				Number = number;
				Message = message;
				Priority = priority;
				Delivery = delivery;
				SchadulingM = schadulingM;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		public SmsOutBox(string message, string number, bool delivery, string encoding, short priority)
		{
			try
			{
				Number = number;
				Message = message;
				Priority = priority;
				Delivery = delivery;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		public SmsOutBox()
		{
			
		}
		/// <summary>
		/// Initialized when the object is created, so a message built without a schedule is saved
		/// with its creation time as the scheduling date.
		/// </summary>
		public DateTime SchadulingM { get; set; } = DateTime.Now;
		/// <summary>
		/// Recomputed from SchadulingM on every read, so it always matches the Miladi value that
		/// the save paths store alongside it.
		/// </summary>
		public string SchadulingSh => Calendar.MiladiToShamsi(SchadulingM);
		public SMSSchadulingType SchadulingType { get; set; }
		public short Priority { get; set; }
		public int DeletedItemsId { get; set; }
		public int DraftId { get; set; }
		public int SentBoxId { get; set; }
		public bool Delivery { get; set; }
		public string RefrenceAccountId { get; set; } = "";
		public int RefrencedId { get; set; }
		public int AccountId { get; set; }
		public string Rstr4 { get; set; } = "";
		public string Rstr5 { get; set; } = "";
		public Image Img { get; set; }
		public string SenderNumber { get; set; } = "";

        /// <summary>
        /// Queues the message without waiting, as the accounting messages (054, 056 Hesabdari) call it; SaveAsync logs
        /// its own errors.
        /// </summary>
        public void Save() => _ = SaveAsync();

        /// <summary>
        /// ID 0 means the row is new. An insert passes 0 for the draft, sent-box and deleted-items
        /// ids, while an update passes the stored DraftId, SentBoxId and DeletedItemsId. The result
        /// is true unless an exception was caught, in which case it is logged and false is
        /// returned.
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            try
            {
                if (ID == 0)
                {
                    // The null-conditional Trim treats a null SenderNumber like an empty one. If
                    // the account lookup throws or returns nothing, reading SenderNumber fails and
                    // the catch returns false.
                    if (string.IsNullOrEmpty(SenderNumber?.Trim()))
                    {
                        var acc = await SMSNet_Account.GetAsync(AccountId);
                        SenderNumber = acc.SenderNumber;
                    }

                    // Rewrites Number on the instance itself, and trailing semicolons are trimmed
                    // before the test below. A single number ending in ";" therefore takes the
                    // single-row path rather than the split path.
                    Number = Text.RemoveNoNumbers(Text.FixString(Number), ";");
                    Number = Number.TrimEnd(';');

                    if (Number.Contains(";"))
                    {
                        // Each piece of the split becomes a candidate recipient. The separator set
                        // includes ';', spaces and punctuation, so mixed separators also split.
                        foreach (var _number in Text.SplitString(Number, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                        {
                            // Only entries exactly 11 characters long that begin with "09" are
                            // inserted. Others are dropped without any log, so a list with no
                            // valid entry inserts nothing and still returns true.
                            if (!string.IsNullOrEmpty(_number) && _number.Length == 11 && _number.Substring(0, 2) == "09")
                            {
                                new _SMSOutBox().InsertRow(
                                    Message, 
                                    _number,
                                    FixedMessage, 
                                    DateM, 
                                    DateSH, 
                                    CustomerId, 
                                    CustomerName, 
                                    Delivery.ToString(),
                                    "", 
                                    Text.FixString(RefrenceAccountId),
                                    "", 
                                    "", 
                                    SchadulingM, 
                                    SchadulingSh, 
                                    (short)SchadulingType, 
                                    Priority, 
                                    0, 0, 0, 
                                    ST, 
                                    Text.FixString(SenderNumber), 
                                    RefrencedId, 
                                    AccountId
                                );
                            }
                        }
                        // The split path returns without setting ID, so the object still counts as
                        // new, and saving it again inserts every row again.
                        return true;
                    }

                    _SMSOutBox dal = new _SMSOutBox();
                    // Storing the id returned by InsertRow makes the next SaveAsync on this object
                    // take the update path instead of inserting a duplicate.
                    ID = dal.InsertRow(
                        Message, 
                        Number, 
                        FixedMessage, 
                        DateM, 
                        DateSH, 
                        CustomerId, 
                        CustomerName, 
                        Delivery.ToString(), 
                        "", 
                        Text.FixString(RefrenceAccountId), 
                        "", 
                        "", 
                        SchadulingM, 
                        SchadulingSh, 
                        (short)SchadulingType, 
                        Priority, 
                        0, 0, 0, 
                        ST, 
                        Text.FixString(SenderNumber), 
                        RefrencedId, 
                        AccountId);
                    return true;
                }

                // The update path writes all columns back using the current ID. It also passes the
                // stored draft, sent-box and deleted-items ids, which is how DeleteAsync's ST
                // change reaches the row.
                var statusDal = new _SMSOutBox();
                statusDal.UpdateRow(
                    ID, 
                    Message, 
                    Number, 
                    FixedMessage, 
                    DateM, 
                    DateSH, 
                    CustomerId, 
                    CustomerName, 
                    Delivery.ToString(), 
                    "", 
                    Text.FixString(RefrenceAccountId), 
                    "", 
                    "", 
                    SchadulingM, 
                    SchadulingSh, 
                    (short)SchadulingType, 
                    Priority, 
                    DraftId, 
                    SentBoxId, 
                    DeletedItemsId, 
                    ST, 
                    Text.FixString(SenderNumber), 
                    RefrencedId, 
                    AccountId);
                return true;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return false;
            }
        }

        /// <summary>
        /// Follows the same insert, split and update rules as SaveAsync, but reports failure by
        /// adding the exception to the returned ReturnedSaveFuncInfo instead of returning false.
        /// The split path falls through to the common return instead of returning early.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveWithRetAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (ID == 0)
                {
                    if (string.IsNullOrEmpty(SenderNumber?.Trim()))
                    {
                        var acc = await SMSNet_Account.GetAsync(AccountId);
                        SenderNumber = acc.SenderNumber;
                    }

                    Number = Text.RemoveNoNumbers(Text.FixString(Number), ";");
                    Number = Number.TrimEnd(';');
                    
                    if (Number.Contains(";"))
                    {
                        foreach (var _number in Text.SplitString(Number, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                        {
                            if (!string.IsNullOrEmpty(_number) && _number.Length == 11 && _number.Substring(0, 2) == "09")
                            {
                                new _SMSOutBox().InsertRow(
                                    Message, 
                                    _number,
                                    FixedMessage, 
                                    DateM, 
                                    DateSH, 
                                    CustomerId, 
                                    CustomerName, 
                                    Delivery.ToString(),
                                    "", 
                                    Text.FixString(RefrenceAccountId),
                                    "", 
                                    "", 
                                    SchadulingM, 
                                    SchadulingSh, 
                                    (short)SchadulingType, 
                                    Priority, 
                                    0, 0, 0, 
                                    ST, 
                                    Text.FixString(SenderNumber), 
                                    RefrencedId, 
                                    AccountId
                                );
                            }
                        }
                    }
                    else
                    {
                        var dal = new _SMSOutBox();
                        ID = dal.InsertRow(
                            Message, 
                            Number, 
                            FixedMessage, 
                            DateM, 
                            DateSH, 
                            CustomerId, 
                            CustomerName, 
                            Delivery.ToString(), 
                            "", 
                            Text.FixString(RefrenceAccountId), "", "",
                            SchadulingM, 
                            SchadulingSh, 
                            (short)SchadulingType, 
                            Priority, 
                            0, 0, 0, 
                            ST, 
                            Text.FixString(SenderNumber), 
                            RefrencedId, 
                            AccountId);
                    }
                }
                else
                {
                    _SMSOutBox dal = new _SMSOutBox();
                    dal.UpdateRow(
                        ID, 
                        Message, 
                        Number, 
                        FixedMessage, 
                        DateM, 
                        DateSH, 
                        CustomerId, 
                        CustomerName, 
                        Delivery.ToString(), 
                        "", 
                        Text.FixString(RefrenceAccountId), "", "",
                        SchadulingM, 
                        SchadulingSh, 
                        (short)SchadulingType, 
                        Priority, 
                        DraftId, 
                        SentBoxId, 
                        DeletedItemsId, 
                        ST, 
                        Text.FixString(SenderNumber), 
                        RefrencedId, 
                        AccountId);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // The exception is recorded on ret so the caller can inspect it; ret is still
                // returned normally.
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// A soft delete: it clears ST and saves, which updates the row when ID is set. On an
        /// object with ID 0 it inserts a new row already marked inactive. ST stays false on the
        /// object even if the save fails.
        /// </summary>
        public async Task<bool> DeleteAsync()
		{
			try
			{
				ST = false;
				return await SaveAsync();
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return false;
			}
		}
		/// <summary>
		/// Counts active rows, those with ST='True', in SMSOutBox. The 60-second token only bounds
		/// opening the connection; the scalar query itself runs synchronously. A failure returns 0,
		/// which looks the same as an empty outbox.
		/// </summary>
		public static async Task<int> CountAsync()
		{
			try
			{
				SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString);
				SqlCommand Cmd = new SqlCommand("", Cn) {CommandText = "Select Count(*) from  smsOutBox Where ST='True'"};
				// Wraps the count query text so the final statement reads Select IsNull((Select
				// Count(*) ...),0).
				Cmd.CommandText = "Select IsNull((" + Cmd.CommandText + "),0)";
				Cmd.CommandType = System.Data.CommandType.Text;
				await Cn.OpenAsync(new CancellationTokenSource(60000).Token);
				int ret = (int) Cmd.ExecuteScalar();
				Cn.Close();
				return ret;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return 0;
			}
		}

		/// <summary>
		/// Fills only Message, Number, ID, DateM and RefrenceAccountId, and only when exactly one
		/// row comes back. With zero rows ID stays 0, so a later SaveAsync on this object inserts
		/// instead of updating.
		/// </summary>
		private void LoadData(int id)
		{
			try
			{
				_SMSOutBox dal = new _SMSOutBox();
				DSSMS ds = dal.SelectRow(id);
				if (ds.SMSOutBox.Rows.Count == 1)
				{
					Message = ds.SMSOutBox[0].Message;
					Number = ds.SMSOutBox[0].Number;
					ID = ds.SMSOutBox[0].ID;
					DateM = ds.SMSOutBox[0].DateM;
					if (!ds.SMSOutBox[0].IsRStr3Null())
					{
						RefrenceAccountId = ds.SMSOutBox[0].RStr3;
					}
				}
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
			}
		}
		public static async Task<bool> DeleteListAsync(List<int> list)
		{
			try
			{
				if (list == null)
				{
					return false;
				}
				if (list.Count == 0)
				{
					return false;
				}
				SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString);
				SqlCommand cmd = new SqlCommand("UPDATE [SMSOutBox] SET [ST] = 'False' where ID=@ID", Cn);
				cmd.Parameters.Add("@ID" , SqlDbType.Int);
				await Cn.OpenAsync(new CancellationTokenSource(60000).Token);
				foreach (int p in list)
				{
					cmd.Parameters["@ID"].Value = p;
					cmd.ExecuteNonQuery();
				}
				Cn.Close();
				return true;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return false;
			}
		}
		/// <summary>
		/// Works on the SMSSent table, not SMSOutBox, matching rows whose RefrencedIDs column
		/// equals the decimal text of refrencedId. It returns true even when no row matches.
		/// </summary>
		public static async Task<bool> UpdateDeliverySTAsync(int deliverySt, long refrencedId)
		{
			try
			{
				SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString);
				SqlCommand cmd = new SqlCommand("UPDATE [SMSSent] SET [DeliveryST] = @DeliveryST where RefrencedIDs = @RefrencedIDs", Cn);
				cmd.Parameters.AddWithValue("@DeliveryST", deliverySt);
				cmd.Parameters.AddWithValue("@RefrencedIDs", refrencedId.ToString());
				await Cn.OpenAsync(new CancellationTokenSource(60000).Token);
				cmd.ExecuteNonQuery();
				Cn.Close();
				return true;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return false;
			}

		}
        /// <summary>
        /// Runs the stored procedure for the given sender number and builds an object from the
        /// first result row only. It returns null when no row comes back, when the reader row
        /// cannot be converted, or on error. The using block disposes the connection even if the
        /// read throws.
        /// </summary>
        public static async Task<SmsOutBox> NextMessageGsmAsync(string senderNumber)
        {
            SmsOutBox ret = null;

            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("[sp_SMSOutBox_SelectNextRow_GsmNew]" , cn);
                    cmd.Parameters.AddWithValue("@SenderNumber" , senderNumber);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    var dr = await cmd.ExecuteReaderAsync();
                    if (await dr.ReadAsync())
                    {
                        ret = LoadData(dr);
                    }

                    cn.Close();
                    dr.Close();
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }

		/// <summary>
		/// Fetches up to `count` rows of the given type synchronously and wraps each one through
		/// the (ds, index) constructor. It returns null, not an empty list, both when nothing is
		/// pending and on error, so callers must check for null.
		/// </summary>
		public static List<SmsOutBox> NextMessage(SmsType type, int count)
		{
			try
			{
				_SMSOutBox dal = new _SMSOutBox();
				DSSMS ds = dal.SelectNextMessage(type, count);
				if (ds.SMSOutBox.Rows.Count <= 0)
				{
					return null;
				}
				List<SmsOutBox> list = new List<SmsOutBox>();
				for (int i = 0;i<ds.SMSOutBox.Rows.Count;i++)
				{
					list.Add(new SmsOutBox(ds,i));
				}
				return list;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return null;
			}
		}
		/// <summary>
		/// The dates are passed as text built from Year, Month and Day without zero padding, for
		/// example "Y/M/D 0:0:0" through "Y/M/D 23:59:59". The range therefore covers the whole
		/// first and last day, and SQL Server has to parse that format. The token applies to the
		/// open, the execute and every read.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfoWithValue<List<SmsOutBox>>> GetAllAsync(CancellationToken Token, DateTime Date1 , DateTime Date2)
		{
			var ret = new ReturnedSaveFuncInfoWithValue<List<SmsOutBox>> {value = new List<SmsOutBox>()};
			var monitor = new JaegerMonitor();
			try
			{
				using (var cn = new SqlConnection(ClsConnection.ConnectionString))
				{
					var cmd = new SqlCommand("[sp_SMSOutBox_SelectAll]" , cn);
					cmd.Parameters.AddWithValue("@Date1" , Date1.Date.Year + "/" + Date1.Date.Month + "/" + Date1.Date.Day + " 0:0:0");
					cmd.Parameters.AddWithValue("@Date2" , Date2.Date.Year + "/" + Date2.Date.Month + "/" + Date2.Date.Day + " 23:59:59");
					cmd.CommandType = CommandType.StoredProcedure;
					await cn.OpenAsync(Token);
					var dr = await cmd.ExecuteReaderAsync(Token);
					while (await dr.ReadAsync(Token))
					{
						// Rows that LoadData cannot convert come back null and are skipped, so the
						// list can be shorter than the row count.
						var record = LoadData(dr);
						if (record != null)
						{
							ret.value.Add(record);
						}
					}

					cn.Close();
					dr.Close();
				}
			}
			catch (Exception exc)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exc);
				// On error ret.value keeps the records read so far, so the caller gets a partial
				// list together with the exception.
				ret.AddReturnedValue(exc);
			}
			finally
			{
				// The monitor is disposed in the finally block, so it ends on success, on failure
				// and on cancellation.
				monitor.Dispose();
			}

			return ret;
		}
		/// <summary>
		/// Returns the distinct ScadulingDateSH values of active rows, sorted by the column's own
		/// ordering. No rows gives an empty list, while an error gives null.
		/// </summary>
		public static async Task<List<string>> LoadDatesAsync()
		{
			List<string> list = new List<string>();
			try
			{
				SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString);
				SqlCommand cmd =
					new SqlCommand("SELECT distinct [ScadulingDateSH] as DateSH FROM [SMSOutBox] where [ST]='true' order by ScadulingDateSH", Cn);
				await Cn.OpenAsync(new CancellationTokenSource(60000).Token);
				SqlDataReader dr = await cmd.ExecuteReaderAsync();
				while (await dr.ReadAsync())
				{
					list.Add(dr["DateSH"].ToString());
				}
				Cn.Close();
				dr.Close();
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e);
				return null;
			}

			return list;
		}
		public static async Task<int> SelectAccountIDAsync()
		{
			// `line` records the last step reached before a failure and is passed to the error
			// log, so the log shows how far the method got.
			int line = 0;
			try
			{
				line = 1;
				SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString);
				line = 2;
				SqlCommand cmd = new SqlCommand("SP_OutBox_SelectaccountID", Cn);
				line = 3;
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				line = 4;
				await Cn.OpenAsync(new CancellationTokenSource(60000).Token);
				line = 5;
				// The scalar goes through ToString and int.Parse. A null result or non-numeric
				// text throws, and the catch then returns 0.
				int r = int.Parse(cmd.ExecuteScalar().ToString());
				Cn.Close();
				return r;
			}
			catch (Exception e)
			{
				WebErrorLog.ErrorLogInstance.StartLog(e,$"The Error Line IS :{line}");
				return 0;
			}
		}
	}
}
