/*
 * Exposes a list of tasks, each yielding a ReturnedSaveFuncInfo, which the caller can await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace AccountingUi.Moghayerat.Manager
{
    public interface IMoghayerat
    {
        List<Task<ReturnedSaveFuncInfo>> GetTaskListAsync();
    }
}
