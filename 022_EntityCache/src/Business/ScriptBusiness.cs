/*
 * Holds one script record with its text, schedule and execution fields, tied to a context by the
 * GUID given to the constructor. The Description, ExecDesc and Script setters run text through
 * Text.FixString and store an empty string in place of null, so these getters return a non-null
 * value once set.
 */
using System;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public class ScriptBusiness : Serializable<ScriptBusiness>, IScript
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        private string _description;

        public string Description
        {
            get => _description;
            // A null value skips Text.FixString, and a null result from it also falls back to "",
            // so both cases store "".
            set => _description = (value != null ? Text.FixString(value) : null) ?? "";
        }

        private string _ExecDesc;

        public string ExecDesc
        {
            get => _ExecDesc;
            set => _ExecDesc = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public int ExecSt { get; set; }
        public DateTime? ExecTime { get; set; }
        public DateTime DateM { get; set; }
        public DateTime NextTime { get; set; }

        private string _Script;

        public string Script
        {
            get => _Script;
            set => _Script = (value != null ? Text.FixString(value) : null) ?? "";
        }

        public bool Status { get; set; }
        public string ContextGuid { get; set; }

        public ScriptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
