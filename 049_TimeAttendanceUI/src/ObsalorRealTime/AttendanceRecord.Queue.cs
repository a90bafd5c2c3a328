using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace TimeAttendanceUI.ObsalorRealTime
{
    public partial class AttendanceRecord
    {
        private static readonly object QueueLock = new object();

        /// <summary>
        /// A punch the real-time server received, for the program's context. The first one makes the shared queue and
        /// starts its saving loop (SaveAsync), which saves the posted punches one after another.
        /// </summary>
        public AttendanceRecord(string contextGuid)
        {
            ContextGuid = contextGuid;
            lock (QueueLock)
            {
                if (_bufferBlock != null) return;
                _bufferBlock = new BufferBlock<AttendanceRecord>();
                _saveToken = new CancellationTokenSource();
                var token = _saveToken.Token;
                _ = Task.Run(() => SaveAsync(token));
            }
        }
    }
}
