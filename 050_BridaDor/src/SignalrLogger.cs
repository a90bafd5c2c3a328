/*
 * Implements IDalSignalRLogger as one shared object whose async interface members forward to
 * synchronous methods and hand back completed tasks. Each method opens a JaegerMonitor scope for
 * its whole body and logs any exception through WebErrorLog instead of passing it on. Logging a
 * send request ends by updating connection data for the department id, and logging a received
 * message ends by updating it for the connection id. Both updates run in finally blocks, so they
 * happen whether or not the logging step fails.
 */
using Server.Core;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using PacketParser;

namespace BridaDor
{
    public class SignalrLogger : IDalSignalRLogger
    {
        ConcurrentDictionary<byte[], int> _DicMessage = new ConcurrentDictionary<byte[], int>();
        public const bool EnableLogger = false;
        /// <summary>
        /// Returns 0 on both the normal and the error path, so a caller cannot tell them apart by
        /// the result.
        /// </summary>
        int SlogMessage_Save(Packet message)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }
        public void SlogSendReq_Insert(PacketParser.Packet Message, short Source, short DepId, int UserId, List<string> ConnectionUniqueId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                // Sits in finally so the update runs even when the try body throws;
                // UpdateConnectionDataWhenSending logs its own exceptions, so this call does not
                // replace one already logged.
                UpdateConnectionDataWhenSending(DepId);
            }
        }
        public  void SlogReceviedMsg_Insert(byte[] Message, string ConnectionUniqueId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                // Same pattern as the send path, keyed by the connection id string instead of the
                // department id.
                UpdateConnectionDataWhenRecived(ConnectionUniqueId);

            }

        }
        void UpdateConnectionDataWhenRecived(string ConnectionUniqueId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
        void UpdateConnectionDataWhenSending( short DepId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns 0 whether the try completes or an exception is logged.
        /// </summary>
        int SlogConnection_Insert(DateTime date,short Depid)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return 0;
        }
        void SlogConnectionDets_Insert(int Masterid, int UserId, Int16 Source, int HashId, string _guid)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public void SlogSent_Insert(PacketParser.Packet Message, List<string> ConnectionUniqueIds)
        {
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns one instance created by the nested class's static initializer, which the runtime
        /// runs once and thread-safely; the implicit public constructor still allows other
        /// instances.
        /// </summary>
        public static SignalrLogger SignalrLoggerInstance { get => NestedSignalrLogger.SignalrLoggerInstance; }
        class NestedSignalrLogger { internal static readonly SignalrLogger SignalrLoggerInstance = new SignalrLogger(); }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task global::Server.Core.IDalSignalRLogger.SlogSendReq_InsertAsync(Packet Message, short Source, short DepId, int UserId, List<string> ConnectionUniqueId) { SlogSendReq_Insert(Message, Source, DepId, UserId, ConnectionUniqueId); return Task.CompletedTask; }
        /// <summary>
        /// Not async: an exception escaping the forwarded call is thrown here directly rather than
        /// stored in a returned task.
        /// </summary>
        Task global::Server.Core.IDalSignalRLogger.SlogSent_InsertAsync(Packet Message, List<string> ConnectionUniqueIds) { SlogSent_Insert(Message, ConnectionUniqueIds); return Task.CompletedTask; }
        Task global::Server.Core.IDalSignalRLogger.SlogReceviedMsg_InsertAsync(byte[] Message, string ConnectionUniqueId) { SlogReceviedMsg_Insert(Message, ConnectionUniqueId); return Task.CompletedTask; }
    }
    
   
}
