using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Answer to an ExecuteQueryRequestEventArgs with the same PacketReferenceId: the result as
    /// JSON and the messages of the run.
    /// </summary>
    public class ExecuteQueryResponseEventArgs : BaseEventArgs
    {
        public string JsonResult { get; set; }
        public ReturnedSaveFuncInfo Messages { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
