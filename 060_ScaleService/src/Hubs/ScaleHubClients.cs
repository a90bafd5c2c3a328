/*
 * Declares typed contracts for messages sent to connected clients about reports, scale connection
 * status, and scale events. Each method returns a Task, so callers can await delivery of the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;
using PacketParser.Scale.EventArguments;
using ScaleWirelessApi;
using Serilog.Events;

namespace ScaleService.Hubs
{
    public interface IReportsHubClient
    {
        Task OnMarkAsRead(IReportSales item);
    }

    public interface IScaleInfoHubClient
    {
        /// <summary>
        /// The status flag travels with the MicroScaleInfo key that identifies the scale.
        /// </summary>
        Task OnStatusChanged(MicroScaleInfo scale, bool status);
    }

    public interface IScaleNotificationClient
    {
        /// <summary>
        /// The save result is sent together with the factor and the scale info, so a client
        /// receives the outcome of the save in the same call.
        /// </summary>
        Task NewFactor(FactorModel factor,
            MicroScaleInfo info,
            ReturnedSaveFuncInfo saveResult
        );

        Task WriteMemorySuccess(List<IScaleMessage_WriteMem> memories);
        Task WriteMemoryError(List<IScaleMessage_WriteMem> memories, System.Exception ex);
        
        Task NewWeight(WeightEventArgs e);
        Task Tare(MicroScaleInfo scale);
        /// <summary>
        /// Carries a log severity together with a title and message text for display.
        /// </summary>
        Task ShowMessageForUser(LogEventLevel level,string title, string message);
    }
}
