/*
 * Wraps a SignalR hub for scale records, giving the UI async calls to fetch, list, validate, save,
 * delete and query the status of scales, plus a local text search. Each remote method follows the
 * same path. If the shared hub connection from BaseScaleService is not Connected, it returns the
 * base class's CheckConnection result without calling the server. Otherwise it invokes a named hub
 * method and hands back the server's result object as is. Only OperationCanceledException is
 * turned into an error result, so any other exception from InvokeAsync reaches the caller, while
 * Search works purely in memory on a list the caller already holds.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace ScaleUi_CSharp.Services
{
    /// <summary>
    /// Keeps no state of its own besides the logger; the hub connection and its State come from the
    /// base class, bound here to the ScaleInfo hub.
    /// </summary>
    public class ScaleInfoService : BaseScaleService
    {
        readonly ILogger logger;
        public ScaleInfoService(ISignalRConnectionFactory<SignalRConnectionFactory.SignalRHub> connectionFactory) : base(connectionFactory, SignalRConnectionFactory.SignalRHub.ScaleInfo)
        {
            // Copies the Serilog global logger as it is when the service is built, so a logger
            // assigned to Log.Logger later is not seen by this instance.
            logger = Serilog.Log.Logger;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleInfo>> GetAsync(int id)
        {
            // Checked before every call so no invocation is attempted while the connection is
            // down; the caller gets the base class's result object instead.
            if (State != HubConnectionState.Connected)
                return CheckConnection<ScaleInfo>();
            try
            {
                // The string must match the hub method name on the server exactly, and the reply
                // is read back as the generic result type.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleInfo>>("Get", id);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation becomes an error entry tagged EnSystem.Unwanted with the exception
                // message and the method name, so callers see a result object rather than an
                // exception in this case.
                return new ReturnedSaveFuncInfoWithValue<ScaleInfo>().AddError(EnSystem.Unwanted, ex.Message, nameof(GetAsync));
            }
        }
        /// <summary>
        /// فراخوانی و بازگشتب اطلاعات ترازو از طریق آی پی
        /// </summary>
        /// <param name="ip">آی پی جستجو</param>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleInfo>> GetByIpAsync(string ip)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection<ScaleInfo>();
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleInfo>>("GetByIp", ip);
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleInfo>().AddError(EnSystem.Unwanted, ex.Message, nameof(GetByIpAsync));
            }
        }
        /// <summary>
        /// یافتن بر اساس شماره ترازو
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleInfo>> GetAsync(string scaleNumber)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection<ScaleInfo>();
            try
            {
                // Same shape as GetAsync(int) but sent to GetByScaleNumber; overload resolution
                // picks by argument type, so GetAsync("5") and GetAsync(5) reach different hub
                // methods.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleInfo>>("GetByScaleNumber", scaleNumber);
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleInfo>().AddError(EnSystem.Unwanted, ex.Message, nameof(GetAsync));
            }
        }
        /// <summary>
        /// منطقی کاری ححذف اطلاعات ترازو
        /// </summary>
        /// <param name="item">آیتم برای حذف</param>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(IScaleInfo item)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            try
            {
                // The whole item is sent, not just its id, so the server receives every field of
                // the record.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Delete", item);
            }
            catch (OperationCanceledException ex)
            {
                // Unlike the value-returning methods, this error entry carries no method name.
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Unwanted, ex.Message);
            }
        }
        /// <summary>
        /// دریافت همه اطلاعات ترازو
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>> GetAllAsync()
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection<List<ScaleInfo>>();
            try
            {
                // Returns every scale record in one call, inside a single result object.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>>("GetAll");
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>().AddError(EnSystem.Unwanted, ex.Message, nameof(GetAllAsync));
            }
        }
        /// <summary>
        ///  بررسی اعتبار اطلاعات
        /// </summary>
        /// <param name="item">آبجک برای بررسی</param>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(IScaleInfo item)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("CheckValidation", item);
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Unwanted, ex.Message);
            }
        }
        /// <summary>
        /// دریافت اطلاعات خارین
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>> GetAllKarinsAsync()
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection<List<ScaleInfo>>();
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>>("GetAllKarins");
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>().AddError(EnSystem.Unwanted, ex.Message, nameof(GetAllKarinsAsync));
            }
        }
        public System.Collections.Generic.IEnumerable<IScaleInfo> Search(System.Collections.Generic.IEnumerable<IScaleInfo> ScaleList, string SearchText)
        {
            // Starts from the caller's list; each token below wraps another lazy Where around it,
            // so a scale is kept only if it matches every token.
            System.Collections.Generic.IEnumerable<IScaleInfo> ScaleList1 = ScaleList;
            try
            {
                // Splits on spaces, slashes, brackets and other punctuation including
                // Arabic-script question mark and comma. For example, "pump 12" gives two tokens,
                // and a scale survives only if it matches "pump" and also matches "12". Within one
                // token, a match is any of: Name contains the trimmed token, ScaleId equals its
                // parsed short, or Id equals it. Each foreach iteration captures its own item, so
                // every filter keeps its own token, and the ?. keeps a null list null.
                foreach (var item in PacketParser.Text.SplitString(SearchText, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    ScaleList1 = ScaleList1?.Where(p => p.Name.Contains(item.Trim()) || p.ScaleId == PacketParser.Utilities.ParseToShort(item) || p.Id == PacketParser.Utilities.ParseToShort(item));
            }
            catch (Exception ex)
            {
                // Only errors thrown while building the filter chain land here, because the
                // filters themselves run later when the caller enumerates; in this case the caller
                // gets null instead of a sequence.
                logger?.Error(ex, "");
                return null;
            }
            return ScaleList1;
        }
        /// <summary>
        /// فراخوانی ذخیره اطلاعات
        /// </summary>
        /// <param name="info">آبجک اطلاعات ترازو</param>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleInfo info)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            try
            {
                // The info object is sent unchanged, and whatever result the server returns is
                // passed straight back to the caller.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Save", info);
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Unwanted, ex.Message);
            }

        }
        /// <summary>
        /// گرفتن نوع اتصال ترازو 
        /// </summary>
        /// <param name="info">اطلاعات ترازو</param>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> GetStatus(IScaleInfo info)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection<bool>();
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<bool>>("GetStatus", info);
            }
            catch (OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfoWithValue<bool>().AddError(EnSystem.Unwanted, ex.Message, nameof(GetStatus));
            }
        }
    }
}
