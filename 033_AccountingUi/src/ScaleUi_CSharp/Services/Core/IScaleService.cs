/*
 * Exposes the current SignalR HubConnectionState and a Changed event whose argument is also a
 * HubConnectionState.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;

namespace ScaleUi_CSharp.Services.Core;

public interface IScaleService
{
    #region Properties

    HubConnectionState State { get; }

    #endregion Properties

    event EventHandler<HubConnectionState> Changed;
}
