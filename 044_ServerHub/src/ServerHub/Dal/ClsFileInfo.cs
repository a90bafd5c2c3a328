/*
 * Handles file-related packets for connected clients and pushes stored file records back to them
 * during synchronization. Save, write, delete and commit handlers receive a parsed request, call
 * the file data layer through Initializer.Dal, and answer the requesting connection or broadcast
 * to other connections of the same department. The sync methods read the client's last file sync
 * time or per-connection partitions, send read responses, wait for the client to acknowledge them,
 * then record the sync point. One shared instance is reached through FileInfoInstance, and a
 * static list of committed file names persists across requests.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using ServerHub.Connection;
using Server.Core.Connection;
using System;
using System.Collections.Concurrent;
using PacketParser;
using System.Collections.Generic;
using PacketParser.Exceptions;
using System.Threading.Tasks;
using System.Linq;
using PacketParser.BusinessLayer;
using ServerHub.Server;
using System.Threading;
using PacketParser.TransferLayer;
using PacketParser.LogPacket;
using System.IO;
using Serilog;
using System.Diagnostics;
using WebSmsStandard;

namespace ServerHub.Dal
{
    /// <summary>
    /// Singleton handler for file packets; the private constructor leaves the nested holder class
    /// as the only creator of an instance.
    /// </summary>
    public class ClsFileInfo : Server.Core.IEntity<WebFileInfo>
    {
        /// <summary>
        /// Per-department timestamps, keyed by department id, that record when a department's data
        /// was last marked as modified.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        private static int counter = 0;
        private static List<string> _commitedFiles = new List<string>();
        /// <summary>
        /// Removes any existing entry before adding, so the department's timestamp is always
        /// replaced with the current time rather than left at an older value.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }
        private ClsFileInfo()
        {
        }

        private readonly ConcurrentDictionary<short, CancellationTokenSource> Dic_GetFiles = new ConcurrentDictionary<short, CancellationTokenSource>();

        /// <summary>
        /// Filters records by connection type: a connection outside the accounting family gets null
        /// instead of a list, and callers must handle that null.
        /// </summary>
        public async Task<IEnumerable<WebFileInfo>> ApplyAccessAsync(IEnumerable<WebFileInfo> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            return lst;
        }

        /// <summary>
        /// Holder class whose static field creates the single ClsFileInfo instance the first time
        /// FileInfoInstance is read.
        /// </summary>
        private class NestedFileInFo
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static NestedFileInFo()
            {
            }
            internal static readonly ClsFileInfo FileInfoInstance = new ClsFileInfo();
        }
        public static ClsFileInfo FileInfoInstance { get => NestedFileInFo.FileInfoInstance; }

        /// <summary>
        /// Saves the whole batch in one data-layer call, then sends the save result back only if
        /// the request was not cancelled and its connection still exists.
        /// </summary>
        public async Task WebFileInfo_OnSaveRequest(object sender, ConnectionEventArgs<WebFileInfo> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebFileInfo, (short)WebFileInfoCmd.SendSaveResponse, true);
                List<string> filenames = new List<string>(e.ConnectionData.Count);
                List<bool> successes = new List<bool>(e.ConnectionData.Count);
                List<string> messages = new List<string>(e.ConnectionData.Count);

                var saveResult = await Initializer.Dal.FileInfo.SaveAsync(e.Connection.DepId, e.ConnectionData, e.Connection.Source, e.Connection.cancellationToken);
                var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                // The connection is looked up again by its unique id because the client may have
                // disconnected while the save was running.
                if (e.Connection.cancellationToken.IsCancellationRequested || connection == null)
                    return;
                await connection.SendPacketAsync(WebFileInfo.GenerateSaveResponse(saveResult));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, ""); 
            }
        }
        /// <summary>
        /// Creates each file of the request in the scan-code storage area and answers with three
        /// lists that stay aligned by index: file name, success flag, and message.
        /// </summary>
        public async Task FileInstance_OnWriteRequest(object sender, ConnectionEventArgs<WebFileInfo> e)
        {
           using var monitor = new JaegerMonitor();
            try
            {
                // The line variable records the last step reached so the error log can show where
                // an exception happened.
                int line = 0;
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebFileInfo, (short)WebFileInfoCmd.SendSaveResponse, true);
                List<string> filenames = new List<string>(e.ConnectionData.Count);
                List<bool> successes = new List<bool>(e.ConnectionData.Count);
                List<string> messages = new List<string>(e.ConnectionData.Count);
                line = 1;

                // Each file is handled inside its own try block, so one failure adds a false entry
                // and processing moves on to the next file.
                foreach (var fileInfo in e.ConnectionData)
                {
                    try
                    {
                        line = 5;
                        WebErrorLog.Instance.Debug(string.Format("HubConnection.FileInstance_OnWriteRequest counter is:{0}", ++counter));
                        line = 6;
                        filenames.Add(fileInfo.FileName);
                        line = 7;
                        var res = await Initializer.Dal.FileInfo.FileCreateAsync(FileManagement_Parts.FilesOfScanCode,
                            e.Connection.Source, fileInfo.FileName, fileInfo.Content, e.Connection.DepId);
                        line = 10;
                        var Dir = res.value;
                        // On a data-layer error the message is empty; on success it carries the
                        // returned value, so the client reads the result location from the message
                        // slot.
                        if (res.HasError)
                        {
                            line = 11;
                            successes.Add(false);
                            messages.Add("");
                        }
                        else
                        {
                            line = 12;
                            successes.Add(true);
                            messages.Add(Dir);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown so it ends the loop; the outer catch then
                        // swallows it, and no write response is sent.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        successes.Add(false);
                        messages.Add(ex.Message);
                         WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}//e.connetionData:{1}", line, (e?.ConnectionData).ToStringJson()));
                    }

                }
                // Only connections that are still registered receive the response; the send is
                // started without being awaited.
                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebFileInfo.GenerateWriteResponse(filenames, successes, messages));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Forwards deleted file records to every connection of the sender's department, sending
        /// them as a read response; it returns at once for null or empty data or a department id of
        /// zero or less.
        /// </summary>
        public Task FileInstance_OnDeleteRequest(object sender, ConnectionEventArgs<WebFileInfo> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebFileInfo, (short)WebFileInfoCmd.SendDeleteResponse, true);
                if (e?.ConnectionData == null)
                    return Task.CompletedTask;
                if (e.ConnectionData?.Count <= 0)
                    return Task.CompletedTask;
                if (e.Connection.DepId <= 0)
                    return Task.CompletedTask;
                var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId);
                if (connections?.Count > 0)
                {
                    foreach (var connection in connections)
                    {
                        // The sender is skipped only when it is the backup client source; any
                        // other sender also receives its own delete broadcast.
                        if (connection.HashId == e.Connection.HashId && connection.Source == ENSource.WinBackupHoushmandPardaz)
                            continue;
                        // Each send runs on its own Task.Run at high priority, so one slow
                        // connection does not hold up the others.
                        Task.Run(() => connection.SendPacketAsync(WebFileInfo.GenerateReadResponse(e.ConnectionData, 0, false), Priority.High));
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Commits an uploaded file, notifies other department connections, and always sends a
        /// commit response to the requester from the finally block.
        /// </summary>
        internal async Task FileInstance_OnCommitRequest(object sender, FileCommitRequestEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            Packet packet = null;
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebFileInfo, (short)WebFileInfoCmd.SendCommitResponse, true);
                // The file name is normalized first so the commit, the broadcast and the
                // committed-name check all use the same form.
                e.FileName = e.FileName.FixString();

                var watch = new Stopwatch();
                watch.Start();
                // The stopwatch only brackets this commit call, and its elapsed time is not read
                // afterwards.
                var fileInfo = await Initializer.Dal.FileInfo.CommitAsync(e);
                watch.Stop();
                if (fileInfo == null)
                    return;
                packet = WebFileInfo.GenerateCommitResponse(e.Crc, true, "File Created successfuly", e.FileName, fileInfo.Url, e.PacketReferenceId, e.FileGuid);
                // Recipients are accounting-family connections of the same department, excluding
                // the committing connection, the backup source and both system sources.
                var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId)
                    ?.Where(p => p.IsAccountingFamily && p.Source != ENSource.WinBackupHoushmandPardaz
                    && p.HashId != e.Connection.HashId && p.Source != ENSource.WinSystem && p.Source != ENSource.WinSystemMessenger);
                // No broadcast happens when the committing client is the WinHoushmandPardaz
                // source; that source instead takes the committed-name path below.
                if (connections?.Any() == true && e.Connection.Source != ENSource.WinHoushmandPardaz)
                    foreach (var connection in connections)
                        connection.SendPacketAsync(WebFileInfo.GenerateReadResponse(new List<WebFileInfo> { fileInfo }, 0, false), Priority.High);


                // The static list makes the user-notification step run once per file name for the
                // life of the process, so a repeated commit of the same name skips it.
                if (e.Connection.Source == ENSource.WinHoushmandPardaz)
                {
                    if (!_commitedFiles.Contains(e.FileName))
                    {
                        _commitedFiles.Add(e.FileName);
                        await SendSmsAsync(e);
                    }

                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A failure response carries a zero CRC and an empty URL so the client can match
                // it through its reference id and file GUID.
                packet = WebFileInfo.GenerateCommitResponse(0, false, "File Created fail", e.FileName, "", e.PacketReferenceId, e.FileGuid);
            }
            finally
            {
                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(packet, Priority.High);
            }
        }

        /// <summary>
        /// Loads the committing user and, only when all panel credentials, line and mobile number
        /// are filled in, builds an SMS sender and a message text from the user's full name and the
        /// file name.
        /// </summary>
        private async Task SendSmsAsync(FileCommitRequestEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            var line = 0;
            string UserFullName = "NotSet";
            var depId = e?.Connection?.DepId ?? -1;
            try
            {
                // A missing connection and a department id of zero both fail here; the exception
                // is caught below and only logged.
                if ((e?.Connection?.DepId ?? -1) <= 0)
                    throw new Exception("DepId is zero!");
                line = 1;
                var user = await Initializer.Dal.User.LoadDataAsync(e.Connection.UserId);
                UserFullName = user?.UserFullName ?? "";
                line = 2;
                if (!string.IsNullOrEmpty(user.PanelUName) && !string.IsNullOrEmpty(user.PanelPass) && !string.IsNullOrEmpty(user.PanelDomain) && !string.IsNullOrEmpty(user.SMSLine) && !string.IsNullOrEmpty(user.Mob))
                {
                    line = 3;
                    SMSSender sender = new SMSSender();
                    line = 4;
                    var msg = "مشترک گرامی\r\n" + user.UserFullName + "\r\nفایل بکاپ شما\r\n" + e.FileName + "\r\nدر سرور آرتان ذخیره شد";
                    line = 5;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Line:{0}", line.ToString());
            }
        }

        	/// <summary>
        	/// Sends all file records changed since the connection's last file sync time, waits for
        	/// the client's acknowledgement, then saves the new sync point. It uses the request
        	/// time taken before the read, so changes made during the read are picked up next time.
        	/// </summary>
        	public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
		{
			int line = 0;
			var returnedValue = new ReturnedSaveFuncInfo();
			try
			{
				// Clients at version 10 or above get file contents along with the records.
				var clientSuppContents = (connection.ClientVersion >= 10);
				if (connection.Source == ENSource.WinBackupHoushmandPardaz)
					return returnedValue;

				var connectionSyncInfo = await connection.GetSyncInfoAsync();
				line = 1;

				// For the RemoteVPN source the last sync time is moved back ten years and ten
				// days, which makes the read return almost every record.
				if (connection.Source == ENSource.RemoteVPN && connectionSyncInfo != null)
				{
					connectionSyncInfo.FileInfo = DateTime.Now.AddYears(-10).AddDays(-10);
				}

				line = 5;
				if (connectionSyncInfo == null)
				{
					returnedValue.AddReturnedValue(ReturnedState.BadFunctionality, "connection?.SyncInfo == null");
					return returnedValue;
				}

				line = 6;
				// Cancellation is checked before and after the short delay so a connection closed
				// in that gap stops the sync early.
				connection.cancellationToken.ThrowIfCancellationRequested();
				line = 7;
				await Task.Delay(10, connection.cancellationToken);
				line = 8;
				connection.cancellationToken.ThrowIfCancellationRequested();


				line = 9;
				var RequestTime = DateTime.Now;
				line = 10;
				var files = await Initializer.Dal.FileInfo.GetAllAsync(connection.DepId, connection.Source, connectionSyncInfo?.FileInfo ?? new DateTime(1900, 1, 1), connection.cancellationToken, clientSuppContents);
				// Android and RemoteVPN clients also get the customer pictures for their customer,
				// read from the same starting time and appended to the file list.
				if ((connection.Source == ENSource.AndroidHoushmandPardaz || connection.Source == ENSource.RemoteVPN) == true)
				{
					var cusPick = await Initializer.Dal.FileInfo.GetCustomerPicsAsync(connection.DepId, connection.CustomerTafsilGuid, connectionSyncInfo?.FileInfo ?? new DateTime(1900, 1, 1), connection.cancellationToken, clientSuppContents);
					if (cusPick != null && cusPick.Count > 0)
						files?.AddRange(cusPick);
				}
				line = 11;
				connection.cancellationToken.ThrowIfCancellationRequested();

				line = 12;
				// With nothing to send, the sync time is advanced and saved immediately, but the
				// method still goes on to send an empty read response.
				if ((files == null || files?.Count <= 0) && connectionSyncInfo != null)
				{
					line = 13;
					connectionSyncInfo.FileInfo = DateTime.Now;
					line = 14;
					await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.FileManagement_Parts, RequestTime, connection);
					line = 15;
				}

				line = 16;
				// For connections outside the accounting family, files becomes null here, so the
				// client receives an empty response and no wait follows.
				files = (await ApplyAccessAsync(files, connection))?.ToList();

				line = 17;
				// The waiter is created before the packet is sent, so an acknowledgement that
				// arrives quickly is not missed.
				SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.FileManagement_Parts, 300000, connection.cancellationToken);

				line = 18;
				connection.SendPacketAsync(WebFileInfo.GenerateReadResponse(files, 0, true));
				line = 19;
				// Only a non-empty send waits for the sync-done packet; if the wait fails, the
				// sync point is not saved, and the next sync starts again from the old time.
				if (files?.Any() == true && !await waiter.WaitForSyncDonePacket())
				{
					returnedValue.AddReturnedValue(ReturnedState.BadFunctionality, "!await waiter.WaitForSyncDonePacket()");
					return returnedValue;
				}
				line = 21;
				// Reached after a successful acknowledgement or an empty send, so the sync point
				// is saved a second time in the empty case.
				returnedValue.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.FileManagement_Parts, RequestTime, connection));

			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Line:{0}", line.ToString());
				returnedValue.AddReturnedValue(ex);
			}
			finally
			{
				//Send DoneSync Response
				ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
			}
			return returnedValue;
		}

		/// <summary>
		/// Syncs file records partition by partition until the data layer returns no partitions
		/// that have not already been handled; returns false when the connection is missing,
		/// already disposed, or an error occurs.
		/// </summary>
		public async Task<bool> Sync2ClientWithContentAsync(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				connection?.cancellationToken.ThrowIfCancellationRequested();
				// The comparison is true both when connection is null and when IsDisposed is true.
				if (connection?.IsDisposed != false)
					return false;
				if (connection.Source == ENSource.WinBackupHoushmandPardaz)
					return true;
				var totalPartitions = new List<int>();
				List<int> partitions = Initializer.Dal.FileInfo.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
				if (partitions?.Any() == true)
				{
					totalPartitions.AddRange(partitions);
					// For example, if the first call returns [1,2,3] and the next returns [2,3,4],
					// only 4 is synced in the second round, and a third call with nothing new ends
					// the loop.
					while (partitions?.Any() == true)
					{
						await SyncPartitionsAsync(partitions, connection, ConnectionUniqueId, maxParalel);
						partitions = Initializer.Dal.FileInfo.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
						partitions = partitions?.Where(x => totalPartitions != null && !totalPartitions.Contains(x)).ToList();
						if (partitions != null)
							totalPartitions.AddRange(partitions);
					}
				}
				return true;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
			finally
			{
				//Send DoneSync Response
				ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
			}
		}

		/// <summary>
		/// Runs at most maxParalel partition syncs at once: once that many tasks are running, it
		/// waits for any one to finish and removes it before starting the next.
		/// </summary>
		private async Task<bool> SyncPartitionsAsync(List<int> partitions, ClsConnectionData connection, string ConnectionUniqueId, short maxParalel)
		{
			try
			{
				var cts = new CancellationTokenSource();
				if (partitions == null || partitions.Count <= 0)
					return true;
				var tasks = new List<Task>();
				foreach (var partition in partitions)
				{
					tasks.Add(SyncPartitionAsync(partition, connection));
					// With maxParalel 2 and partitions 1, 2, 3, partition 3 is only started after
					// partition 1 or 2 has completed.
					if (tasks.Count >= maxParalel)
					{
						var tasksCopy = tasks;
						var t = await Task.WhenAny(tasks);
						tasksCopy.Remove(t);
					}
				}
				await Task.WhenAll(tasks);
				return true;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Syncs one partition: it reads that partition's records, sends them, waits for the
		/// client's sync-done packet for that partition, then saves the sync point for it.
		/// </summary>
		private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(int partition, ClsConnectionData connection)
		{
			using var monitor = new JaegerMonitor();
			var returnedValue = new ReturnedSaveFuncInfo();
			if (connection.Source == ENSource.WinBackupHoushmandPardaz)
				return returnedValue;
			try
			{
				var clientSuppContents = (connection.ClientVersion >= 10);
				var RequestTime = DateTime.Now;
				connection.cancellationToken.ThrowIfCancellationRequested();
				// The request time is taken before this read, so records changed during the read
				// are sent again on a later sync.
				var files = await Initializer.Dal?.FileInfo?.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken, clientSuppContents);
				// An empty partition is marked synced right away, without sending anything or
				// waiting.
				if (files == null || files?.Count <= 0)
				{
					var v = await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.FileManagement_Parts, RequestTime, connection);
					returnedValue.AddReturnedValue(v);
					return returnedValue;
				}

				connection.cancellationToken.ThrowIfCancellationRequested();
				SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.FileManagement_Parts, 300000, connection.cancellationToken);

				connection.SendPacketAsync(WebFileInfo.GenerateReadResponse(files, partition, true));

				// On timeout the sync point is not saved, so the partition is read again on a
				// later sync.
				if (!await waiter.WaitForSyncDonePacket())
				{
					returnedValue.AddReturnedValue(ReturnedState.BadFunctionality, "WaitForSyncDonePacket timeOut");
					return returnedValue;
				}

				var savedRes = await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.FileManagement_Parts, RequestTime, connection);
				returnedValue.AddReturnedValue(savedRes);
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				returnedValue.AddReturnedValue(ex);
			}
			finally
			{
				// Errors from the done notification are ignored so they cannot replace this
				// method's result or exception.
				try { ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection); } catch { }
			}
			return returnedValue;
		}
	}
}
