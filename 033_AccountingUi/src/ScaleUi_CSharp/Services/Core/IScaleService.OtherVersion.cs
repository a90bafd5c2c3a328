/*
 * Exposes a SignalR hub connection state and a Changed event that carries a HubConnectionState.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;

namespace ScaleUi_CSharp.Services.Core
{
    public interface IScaleService
    {
        HubConnectionState State { get; }
        event EventHandler<HubConnectionState> Changed;
    }
}
