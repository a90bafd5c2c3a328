/*
 * Describes one scheduled script and gives names to its packet actions. Both name methods cast the
 * short to ScriptActions; if that throws, they log the exception and return Error followed by the
 * number in brackets.
 */
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// A script that the server sends to a client to run at NextTime; the client reports back how
    /// it went (ExecSt, ExecDesc, ExecTime).
    /// </summary>
    [Serializable]
    public class WebScript : Serializable<WebScript>, IScript
    {
        public int Id { get; set; }
        public string Script { get; set; }
        public DateTime NextTime { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// ExecTime is nullable, so null means no run has been recorded, whereas NextTime always
        /// holds a value.
        /// </summary>
        public DateTime? ExecTime { get; set; }
        public string Description { get; set; }
        public string ExecDesc { get; set; }
        public int ExecSt { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((ScriptActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // Casting an undefined number does not throw; ToString then gives its digits, so
                // 99 yields "99" rather than Error(99).
                return ((ScriptActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
