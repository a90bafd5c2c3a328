/*
 * Connects a scale whose sales and products are kept in a SQL database rather than read from a
 * packet stream, so no parser is created. When a database connection string is given, the
 * constructor starts a background loop. The loop polls sales, passes each to the event receiver,
 * and marks accepted ones as read, pausing one second after every pass. PLU writes go to the same
 * database through the product save call. Static semaphores serialise sale reads and PLU writes
 * across all instances, and a static token source lets each newly started loop cancel the one
 * before it.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleDal_CSharp.Classes;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleService.CommandProviders;

public class DibalCommandProvider : BaseCommandProvider, IDibalCommandProvider
{
    /// <summary>
    /// Static, so at most one sale-reading pass runs at a time across every provider in the
    /// process.
    /// </summary>
    private static SemaphoreSlim _readOrderSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Static, so PLU writes from all providers are made one at a time.
    /// </summary>
    private static SemaphoreSlim _writePluSemaphore = new SemaphoreSlim(1, 1);
    public override bool ScaleJustWeight => false;

    private string _dibalSqlConnectionString;
    private string _scaleConnectionString;
    /// <summary>
    /// Shared by all instances. Each new loop cancels the current source before replacing it, which
    /// stops any loop started earlier.
    /// </summary>
    private static CancellationTokenSource? _readReceiptsToken;
    public DibalCommandProvider(IScaleConnection connection
        , string dibalSqlConnectionString
        , string scaleConnectionString
        , IScaleEventReceiver receiver
        , MicroScaleInfo info, Serilog.ILogger logger)
        : base(EnReadWeightType.NonStop, connection, receiver, info, logger)
    {
        _dibalSqlConnectionString = dibalSqlConnectionString;
        _scaleConnectionString = scaleConnectionString;
        // With a null or empty database string no polling loop is started. The loop runs on the
        // thread pool and its task is not kept or awaited.
        if (!string.IsNullOrEmpty(dibalSqlConnectionString))
        {
            Task.Run(() => ReadReciptLoopAsync());
        }
    }
    /// <summary>
    /// Repeats read passes until its token is cancelled. Cancellation ends the loop, while any
    /// other error is logged and the next pass follows. The finally delay runs even on the
    /// cancelled pass, so the loop returns only after one more second.
    /// </summary>
    private async Task ReadReciptLoopAsync(CancellationToken inputToken = default)
    {
        _readReceiptsToken?.Cancel();
        // Linked to the caller's token, so either the caller or a later loop cancelling this
        // source stops it.
        _readReceiptsToken = CancellationTokenSource.CreateLinkedTokenSource(inputToken);
        var token = _readReceiptsToken.Token;
        while (!token.IsCancellationRequested)
        {
            try
            {
                await this.ReadReceiptsAsync(token);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                await Task.Delay(1000);
            }
        }
    }

    public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
    {
        return Task.FromResult<FactorModel>(null);
    }

    /// <summary>
    /// One polling pass. It fetches the sales and offers each order to the receiver, then marks an
    /// order as read only when NewFactor returned true; a rejected order is left unmarked. Any
    /// error is logged and rethrown so the loop decides whether to continue.
    /// </summary>
    private async Task ReadReceiptsAsync(CancellationToken token)
    {
        // Records whether WaitAsync succeeded, so a wait cancelled before it acquires the
        // semaphore does not release a slot it never took.
        bool semaphoreHasBeenTaken = false;
        try
        {
            await _readOrderSemaphore.WaitAsync(token);
            semaphoreHasBeenTaken = true;

            var orders = await ScaleDal.Dibal.ObdaTix.DibalSale.ReadSalesAsync(_dibalSqlConnectionString, _scaleConnectionString, logger, token);
            // Two orders from scale 3 numbered 10 and 11 give "[3].[10]//[3].[11]"; a null list
            // gives an empty string.
            var ordersString = string.Join("//", orders?.Select(p => $"[{p.ScaleNo}].[{p.Number}]") ?? new List<string>());
            token.ThrowIfCancellationRequested();
            if (orders != null && orders.Any())
            {
                logger.Debug($"ordersCount:{orders?.Count ?? -1}=>{ordersString}");

                foreach (var order in orders)
	            {
                    token.ThrowIfCancellationRequested();
                    var newFactorResult = await this.receiver.NewFactor(order, this.info);
                    logger.Debug($"newFactorResult for order[{order.ScaleNo}].[{order.Number}]:{newFactorResult}");
                    if (newFactorResult)
                    {
                        token.ThrowIfCancellationRequested();
                        // Loads the scale record by number to get the port name MarkAsReadAsync
                        // needs. If throwExceptionIfError throws, the rest of this pass is
                        // abandoned through the catch below.
                        var scaleInfo = ClsScaleInfo.LoadData(order.ScaleNo.ToString(), true, _scaleConnectionString);
                        scaleInfo.throwExceptionIfError();
                        logger.Debug($"marking... as read for order[{order.ScaleNo}].[{order.Number}]");
                        await ScaleDal.Dibal.ObdaTix.DibalSale.MarkAsReadAsync(_dibalSqlConnectionString, order, scaleInfo.value.IpSerialPortName);
                        logger.Debug($"order[{order.ScaleNo}].[{order.Number}] has been marked as read successfully! operation has been finished!");
                    }
	            }
            }
        }
        catch (Exception ex)
        {
            logger.Debug($"exception on function ReadReceiptsAsync:" + ex.Message);
            _ = WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (semaphoreHasBeenTaken)
            {
                _readOrderSemaphore.Release();
            }
        }
    }


    /// <summary>
    /// No packet parser exists here, because this provider's data comes from the database, not from
    /// the connection stream.
    /// </summary>
    protected override IScalePacketParser GenerateScalePacketParser()
    {
        return null;
    }

    /// <summary>
    /// Runs under the static PLU semaphore. A null or empty name returns an empty result without
    /// writing, and an invalid scale number returns an error. Any exception is added to the result
    /// and logged instead of being thrown.
    /// </summary>
    public override async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default)
    {
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        bool semaphoreHasBeenTaken = false;
        try
        {
            await _writePluSemaphore.WaitAsync(token);
            semaphoreHasBeenTaken = true;

            if (string.IsNullOrEmpty(content.Name))
            {
                return ret;
            }

            // The scale record supplies the port name that the product save uses to target the
            // scale.
            var scaleInfo = ClsScaleInfo.LoadData(scaleNumber.ToString(), false, _scaleConnectionString);
            if ((scaleInfo?.HasError ?? true) || scaleInfo?.value == null)
            {
                return ret.AddError($"ScaleNumbeer ({scaleNumber}) is Invalid");
            }

            var mySaveReturnedValue = await ScaleDal.Dibal.ObdaTix.DibalProduct.SaveAsync(_dibalSqlConnectionString, _scaleConnectionString, content, scaleInfo.value.IpSerialPortName, memoryIndex, token);
            ret.AddReturnedValue(mySaveReturnedValue);
        }
        catch (Exception ex)
        {
            ret.AddReturnedValue(ex);
            _ = WebErrorLog.Instance.StartLog(ex);
        }
        finally
        {
            if (semaphoreHasBeenTaken)
            {
                _writePluSemaphore.Release();
            }
        }
        return ret;
    }

    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default)
    {
        return Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo());
    }

    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
    {
        throw new NotSupportedException();
    }

    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
    {
        throw new NotSupportedException();
    }
}
