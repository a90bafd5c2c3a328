/*
 * Declares activation checks: the attendance package type and level, plus two serial lookups; only
 * CheckActivation_Hozor is asynchronous.
 */
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.DalInterfaces
{
    public interface ICheckActivation
    {
        ReturnedSaveFuncInfoWithValue<HozoorPackage> GetHozorType();
        Task<ReturnedSaveFuncInfoWithValue<Level_Hozor>> CheckActivation_Hozor();
        string LkSerial();
        ReturnedSaveFuncInfoWithValue<string> SoftwareSerial();
    }
}
