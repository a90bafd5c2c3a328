/*
 * Copies one salary slip detail line into its web form, and maps sequences of these lines through
 * MapperUtilities with this mapper as the per-item callback. Most fields are copied as they are.
 * The two account codes are read by awaiting methods on the source, so mapping a single item
 * really is asynchronous and passes the cancellation token on. FishMapper uses the shared instance
 * to fill the detail list of each slip.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendanceDAL.Mapper
{
    public class FishDetailMapper:IItemAsyncMapper<FishDetJson,WebAttFishDetail>
    {
        public static FishDetailMapper Instance { get; private set; } = new FishDetailMapper();
        public async Task<WebAttFishDetail> MapAsync(string contextGuid, Dal.Salary.FishDetJson source, WebAttFishDetail destination = null, string tranName = "", 
            CancellationToken token = default(CancellationToken))
        {
            #region OberatingDataMapping

            try
            {
                #region OberatingDataMapping

                // A null source gives null, and any destination the caller passed in is discarded.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }

                // When the caller supplies a destination, its fields are overwritten in place and
                // that same object is returned.
                if (destination == null) //note: we pass destination null at first time calling this item mapper but not call every loop!
                    destination = new WebAttFishDetail();

                destination.HesabId = source.HesabId;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.TmpValue = source.TmpValue;
                destination.Description = source.Description;
                destination.TypeAccount = source.TypeAccount;
                destination.Type = source.Type;
                destination.Name = source.Name;
                destination.IsDecrease = source.IsDecrease;
                destination.Formula = source.Formula;

                destination.Privilege = source.Privilege;
                destination.TotalPayable = source.TotalPayable;
                destination.RemainingBeforeBill = source.RemainingBeforeBill;
                destination.StartMounthPayM = source.StartMounthPayM;
                // The two codes are awaited one after the other. If either call fails or is
                // cancelled, the exception goes to the catch below, where it is logged and
                // rethrown, and the destination is left partly filled.
                destination.CodeMoein =await source.GetCodeMoeinAsync(token);
                destination.CodeTafsil = await source.GetCodeTafsilAsync(token);
                destination.Taxable = source.Taxable;
                destination.Insurance = source.Insurance;
                destination.DisableCompute = source.DisableCompute;

                #endregion OberatingDataMapping

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            #endregion

            return destination;
        }
        
        
        
        public Task<List<WebAttFishDetail>> MapListAsync(string contextGuid, IEnumerable<Dal.Salary.FishDetJson> source,
            List<WebAttFishDetail> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        
    }
}
