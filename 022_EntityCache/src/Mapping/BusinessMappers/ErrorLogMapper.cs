/*
 * Copies error-log records between the business type ErrorLogBusiness and the entity WebErrorLog
 * in three directions: business to entity, business to business, and entity to business. Each
 * single-item MapAsync copies the same fixed set of fields onto a given or newly created
 * destination, then stamps ContextGuid from the caller's argument. No work is awaited: each
 * single-item MapAsync returns an already completed task. Each list overload hands its sequence,
 * the context and this mapper to MapperUtilities.MapListAsync. The class keeps no instance fields,
 * so calls through the shared Instance carry no state from one call to the next.
 */
using PacketParser.Entities;
using EntityCache.Business;
using System.Collections.Generic;
using System;
using PacketParser.Mapping;
using System.Threading.Tasks;
using System.Threading;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class ErrorLogMapper : IItemAsyncMapper<ErrorLogBusiness, WebErrorLog>, IItemAsyncMapper<ErrorLogBusiness, ErrorLogBusiness>, IItemAsyncMapper<WebErrorLog, ErrorLogBusiness>
        {


            /// <summary>
            /// Created once when the type initialises; the private setter means only this class can
            /// replace it.
            /// </summary>
            public static ErrorLogMapper Instance { get; private set; } = new ErrorLogMapper();

            #region ErrorLogBusiness -> WebErrorLog
            /// <summary>
            /// If a destination is supplied it is filled in place and the same reference is
            /// returned; otherwise a fresh WebErrorLog is built. tranName and token are accepted
            /// for the interface but not read here.
            /// </summary>
            public Task<WebErrorLog> MapAsync(string contextGuid, ErrorLogBusiness source, WebErrorLog destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // This only clears the local parameter; an object the caller passed in is
                        // left untouched, and the result is a completed task holding null.
                        destination = null;
                        return Task.FromResult(default(WebErrorLog));
                    }
                    if (destination == null)
                    {
                        destination = new WebErrorLog();
                    }

                    // Plain assignments with no conversion. A field added to both types must also
                    // be added here and in the other two single-item overloads, or it will
                    // silently be left at its old or default value.
                    destination.FuncName = source.FuncName;
destination.Date = source.Date;
destination.AndroidIme = source.AndroidIme;
destination.CpuSerial = source.CpuSerial;
destination.HardSerial = source.HardSerial;
destination.LKSerial = source.LKSerial;
destination.CustInfo = source.CustInfo;
destination.ClassName = source.ClassName;
destination.Source = source.Source;
destination.Version = source.Version;
destination.ScreenShot = source.ScreenShot;
destination.Fatal = source.Fatal;
destination.GroupingID = source.GroupingID;
destination.ExceptionType = source.ExceptionType;
destination.ExceptionPlace = source.ExceptionPlace;
destination.Ip = source.Ip;
destination.HashAll = source.HashAll;
destination.Path = source.Path;
destination.LoggerVersion = source.LoggerVersion;
destination.ExceptionMessage = source.ExceptionMessage;
destination.RefrencedID = source.RefrencedID;
destination.ExceptionError = source.ExceptionError;
destination.StackTrace = source.StackTrace;
destination.Description = source.Description;
destination.FlowStackTrace = source.FlowStackTrace;
destination.MaxCountPerTime = source.MaxCountPerTime;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
// Comes from the argument, not from source, so mapping a record under context "B" yields a
// destination stamped "B" whatever context the source came from.
destination.ContextGuid = contextGuid;



                }
                catch (Exception exc)
                {
                    // The empty message means only the exception itself is logged. Because the
                    // method is not async, the bare throw escapes at the call itself, keeping the
                    // original stack, instead of being stored in a faulted task.
                    Log.Error(exc, "");
                    throw;
                }
                return Task.FromResult(destination);



            }





            /// <summary>
            /// Passes this mapper so the helper can map each item; token is not forwarded.
            /// </summary>
            public Task<List<WebErrorLog>> MapListAsync(string contextGuid, IEnumerable<ErrorLogBusiness> source, List<WebErrorLog> destination = default, string tranName = "", CancellationToken token = default) =>
      MapperUtilities.MapListAsync<ErrorLogBusiness, WebErrorLog>(source, contextGuid, this, destination, tranName);

            #endregion
            #region ErrorLogBusiness -> ErrorLogBusiness
            /// <summary>
            /// Produces a second business object with the same field values, or overwrites an
            /// existing one when destination is given.
            /// </summary>
            public Task<ErrorLogBusiness> MapAsync(string contextGuid, ErrorLogBusiness source, ErrorLogBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(default(ErrorLogBusiness));
                    }
                    if (destination == null)
                    {
                        // The constructor already receives contextGuid; the assignment after the
                        // field copies sets the same value again, which also covers a destination
                        // passed in under another context.
                        destination = new ErrorLogBusiness(contextGuid);
                    }

                    destination.FuncName = source.FuncName;
destination.Date = source.Date;
destination.AndroidIme = source.AndroidIme;
destination.CpuSerial = source.CpuSerial;
destination.HardSerial = source.HardSerial;
destination.LKSerial = source.LKSerial;
destination.CustInfo = source.CustInfo;
destination.ClassName = source.ClassName;
destination.Source = source.Source;
destination.Version = source.Version;
destination.ScreenShot = source.ScreenShot;
destination.Fatal = source.Fatal;
destination.GroupingID = source.GroupingID;
destination.ExceptionType = source.ExceptionType;
destination.ExceptionPlace = source.ExceptionPlace;
destination.Ip = source.Ip;
destination.HashAll = source.HashAll;
destination.Path = source.Path;
destination.LoggerVersion = source.LoggerVersion;
destination.ExceptionMessage = source.ExceptionMessage;
destination.RefrencedID = source.RefrencedID;
destination.ExceptionError = source.ExceptionError;
destination.StackTrace = source.StackTrace;
destination.Description = source.Description;
destination.FlowStackTrace = source.FlowStackTrace;
destination.MaxCountPerTime = source.MaxCountPerTime;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.ContextGuid = contextGuid;



                }
                catch (Exception exc)
                {
                    // Logged then rethrown unchanged, as in the entity mapping above.
                    Log.Error(exc, "");
                    throw;
                }
                return Task.FromResult(destination);



            }





            /// <summary>
            /// Same delegation as the other list overloads, with source and target both
            /// ErrorLogBusiness.
            /// </summary>
            public Task<List<ErrorLogBusiness>> MapListAsync(string contextGuid, IEnumerable<ErrorLogBusiness> source, List<ErrorLogBusiness> destination = default, string tranName = "", CancellationToken token = default) =>
      MapperUtilities.MapListAsync<ErrorLogBusiness, ErrorLogBusiness>(source, contextGuid, this, destination, tranName);

            #endregion
            #region WebErrorLog -> ErrorLogBusiness
            /// <summary>
            /// Reverse of the first mapping: the entity's fields are copied back onto a business
            /// object, created with the caller's context when none is given.
            /// </summary>
            public Task<ErrorLogBusiness> MapAsync(string contextGuid, WebErrorLog source, ErrorLogBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        // A null source yields a completed task holding null, never an empty
                        // business object.
                        return Task.FromResult(default(ErrorLogBusiness));
                    }
                    if (destination == null)
                    {
                        destination = new ErrorLogBusiness(contextGuid);
                    }

                    destination.FuncName = source.FuncName;
destination.Date = source.Date;
destination.AndroidIme = source.AndroidIme;
destination.CpuSerial = source.CpuSerial;
destination.HardSerial = source.HardSerial;
destination.LKSerial = source.LKSerial;
destination.CustInfo = source.CustInfo;
destination.ClassName = source.ClassName;
destination.Source = source.Source;
destination.Version = source.Version;
destination.ScreenShot = source.ScreenShot;
destination.Fatal = source.Fatal;
destination.GroupingID = source.GroupingID;
destination.ExceptionType = source.ExceptionType;
destination.ExceptionPlace = source.ExceptionPlace;
destination.Ip = source.Ip;
destination.HashAll = source.HashAll;
destination.Path = source.Path;
destination.LoggerVersion = source.LoggerVersion;
destination.ExceptionMessage = source.ExceptionMessage;
destination.RefrencedID = source.RefrencedID;
destination.ExceptionError = source.ExceptionError;
destination.StackTrace = source.StackTrace;
destination.Description = source.Description;
destination.FlowStackTrace = source.FlowStackTrace;
destination.MaxCountPerTime = source.MaxCountPerTime;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
// The entity's own context is not carried over; the argument always wins.
destination.ContextGuid = contextGuid;



                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
                return Task.FromResult(destination);



            }





            /// <summary>
            /// Entity list to business list, again leaving the per-item work and any destination
            /// reuse to MapperUtilities.
            /// </summary>
            public Task<List<ErrorLogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebErrorLog> source, List<ErrorLogBusiness> destination = default, string tranName = "", CancellationToken token = default) =>
      MapperUtilities.MapListAsync<WebErrorLog, ErrorLogBusiness>(source, contextGuid, this, destination, tranName);

            #endregion
        }
}
