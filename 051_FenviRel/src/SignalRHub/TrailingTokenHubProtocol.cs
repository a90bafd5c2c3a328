using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Protocol;
using Microsoft.Extensions.Options;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FenviRel;

/// <summary>
/// The services' JSON hub protocol (Newtonsoft's), which FenviRel, the SMS service and IssabelCore register after
/// AddNewtonsoftJsonProtocol: of two protocols of one name SignalR uses the last. Many hub methods end with a
/// CancellationToken that the suite's clients hand to InvokeAsync/SendAsync as the call's own token, which is not
/// sent; ASP.NET Core SignalR supplies such a token only to streaming methods and otherwise expects it from the
/// client. So a call that binds with every argument but that trailing token reaches its method with
/// CancellationToken.None in that place. A call that sends the token as an argument (as a token in the middle of the
/// arguments always is) binds as before.
/// </summary>
public sealed class TrailingTokenHubProtocol : NewtonsoftJsonHubProtocol, IHubProtocol
{
    public TrailingTokenHubProtocol(IOptions<NewtonsoftJsonHubProtocolOptions> options) : base(options) { }

    bool IHubProtocol.TryParseMessage(ref ReadOnlySequence<byte> input, IInvocationBinder binder, out HubMessage message)
    {
        var again = input;
        if (!TryParseMessage(ref input, binder, out message))
            return false;
        if (message is InvocationBindingFailureMessage && TryParseMessage(ref again, new WithoutTrailingToken(binder), out var bound) && bound is InvocationMessage call)
            message = new InvocationMessage(call.InvocationId, call.Target, [.. call.Arguments, CancellationToken.None], call.StreamIds) { Headers = call.Headers };
        return true;
    }

    /// <summary>The hub's binder less a method's trailing CancellationToken; a method with none does not bind.</summary>
    private sealed class WithoutTrailingToken(IInvocationBinder binder) : IInvocationBinder
    {
        public IReadOnlyList<Type> GetParameterTypes(string methodName)
        {
            var types = binder.GetParameterTypes(methodName);
            if (types.Count == 0 || types[^1] != typeof(CancellationToken))
                throw new HubException($"'{methodName}' takes no trailing CancellationToken.");
            return types.Take(types.Count - 1).ToArray();
        }

        public Type GetReturnType(string invocationId) => binder.GetReturnType(invocationId);

        public Type GetStreamItemType(string streamId) => binder.GetStreamItemType(streamId);
    }
}
