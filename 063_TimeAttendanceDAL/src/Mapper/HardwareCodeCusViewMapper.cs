/*
 * Turns a hardware-code view row into the per-person entry used for a device. The entry keeps the
 * row itself and derives the name shown on the device. List mapping goes through MapperUtilities
 * with this mapper as the per-item callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Serilog;
using PacketParser.Mapping;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDAL.Mapper
{
    public class HardwareCodeCusViewMapper : IItemAsyncMapper<HardwareCodeCUSView, Person_Hardwarecodes>
    {
        public static HardwareCodeCusViewMapper Instance { get; } = new HardwareCodeCusViewMapper();
        public async Task<Person_Hardwarecodes> MapAsync(string contextGuid, HardwareCodeCUSView source,
            Person_Hardwarecodes destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }

                if (destination == null) //note: we pass destination null at first time calling this item mapper but not call every loop!
                    destination = new Person_Hardwarecodes();

                destination.HardwareCodeCusView = source;
                // Only a null FullName triggers the fallback; an empty name is kept as it is. For
                // example, with no FullName and HardwareCode 42, the name in the device becomes
                // user42.
                destination.NameInDevice = source.FullName ?? "user" + source.HardwareCode;
                destination.HardWareCode = source.HardwareCode;

            }
            catch (Exception ex)
            {
                // The error is logged and rethrown unchanged, so callers still see the original
                // exception.
                Log.Error(ex, "");
                throw;
            }
            return await Task.FromResult(destination);
        }
        
        
        
        public Task<List<Person_Hardwarecodes>> MapListAsync(string contextGuid, IEnumerable<HardwareCodeCUSView> source,
            List<Person_Hardwarecodes> destination = null, string tranName = "", 
            CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        
    }
    
}
