/*
 * Sends a batch of packets on behalf of one customer through a newly built Buffer client. Send
 * first calls InitializeClient, which copies every buffer config cached for the context's Guid,
 * puts the customer credentials on each copy, builds a Buffer and connects it with those copies.
 * Send then pushes the packets one by one over that client. Results and exceptions are collected
 * into ReturnedSaveFuncInfo objects instead of being thrown, and the token is checked between most
 * steps so a cancelled call returns early with a cancellation error.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Connection;
using System.Collections.Generic;
using PacketParser;
using ClientHub;
using Ninject;
using Buffer = ClientHub.Buffer;

namespace EntityCache
{
    static class CustomerBuffer
    {
        public static async Task<ReturnedSaveFuncInfo> Send(IEnumerable<Packet> packets, string customerUsername, WebContextHolder context, string customerPassword, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // The client result is passed into ret before the HasError check, so a failed
                // connection still reaches the caller through ret.
                var cl = await InitializeClient(context, customerUsername, customerPassword, token);
                ret.AddReturnedValue(cl);
                if (cl.HasError)
                    return ret;

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                foreach (var item in packets)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Each packet goes in its own one-element list, and its response is awaited
                    // before the next packet is sent, so an exception or cancellation stops the
                    // remaining packets.
                    ret.AddReturnedValue(await cl.value.SendAndWaitForResponse(new List<Packet> { item }, token, 20));

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                }

            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex)
            {
                // Cancellation exceptions are only recorded, while any other exception is recorded
                // and also logged; either way the method returns ret rather than throwing.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }

        private static async Task<ReturnedSaveFuncInfoWithValue<Buffer>> InitializeClient(WebContextHolder context, string customerUsername, string customerPassword, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfoWithValue<Buffer>();

            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

                // When the cache holds no configs, cfgs stays empty and the Buffer is still
                // created and connected with an empty list.
                var configs = ClsCache.GetCache(context.Guid).BufferConfigs;

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

                List<ClientConfig> cfgs = new List<ClientConfig>();

                if (configs != null)
                {
                    foreach (var item in configs)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

                        // Credentials and SyncRequested are written to the value returned by Copy,
                        // not to the cached item.
                        var tmp = item.Copy();

                        tmp.CustomerPassword = customerPassword;

                        tmp.CustomerUsername = customerUsername;

                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

                        tmp.SyncRequested = false;

                        cfgs.Add(tmp);

                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                    }
                }

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

                ret.value = new Buffer(ClsCache.GetCache(context.Guid).Source, DI.Kernel, context);

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

                // GetDbGuidAsync is awaited first because it is an argument, and only then does
                // ConnectAsync start with the prepared configs.
                await ret.value.ConnectAsync(cfgs, token, await Business.LocalSettingBusiness.GetDbGuidAsync(context.Guid));

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");

            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
