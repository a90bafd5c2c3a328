/*
 * Adds a GetStatus extension on ScaleInfo that hands the call to a ScaleInfoService taken from the
 * shared service provider.
 */
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using ScaleUi_CSharp.Entities;
using System;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services
{
    public static class ScaleInfoExtensions
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<bool>> GetStatus(this ScaleInfo info)
        {
            // ScaleInitializer.ServiceProvider must be set before this runs, and GetService
            // returns null if ScaleInfoService is unregistered.
            return await ((IServiceProvider)ScaleInitializer.ServiceProvider).GetService<ScaleInfoService>().GetStatus(info);
        }
    }
}
