/*
 * Builds and parses a flat tag-length-value text: a two-character tag, a three-digit zero-padded
 * length, then the value. AddEntry appends encoded entries to the string ToString returns and
 * keeps each one as a child, Open decodes such a string into children, and Print renders them as
 * indented lines.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pos2PC
{
    public class BTLV
    {
        /// <summary>
        /// Filled by both AddEntry and Open; Print treats a node without children as a leaf.
        /// </summary>
        List<BTLV> children = new List<BTLV>();

        public string Tag = "";
        public string Value = "";

        /// <summary>
        /// Only AddEntry builds this text, so ToString on a node filled by Open returns nothing
        /// parsed.
        /// </summary>
        string Data = "";
        public void AddEntry(string Tag, string Value)
        {
            try
            {
                if (Value == null) return;
                // For example, tag "7" with value "AB" encodes as " 7002AB"; a null value is
                // skipped entirely.
                Data += Tag.PadLeft(2, ' ') + Value.Length.ToString().PadLeft(3, '0') + Value;
                children.Add(
                    new BTLV
                    {
                        Tag = Tag,
                        Value = Value
                    });
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        public BTLV Open(string Data)
        {
            try
            {
                while (Data.Length != 0)
                {
                    BTLV Node = new BTLV
                    {
                        Tag = Data.Substring(0, 2)
                    };
                    int Length = int.Parse(Data.Substring(2, 3));
                    if (Length > 0)
                        Node.Value = Data.Substring(5, Length);
                    // Drops the consumed header and value; malformed input throws and ends
                    // parsing, keeping the children read so far.
                    Data = Data.Substring(5 + Length, Data.Length - 5 - Length);
                    children.Add(Node);
                }
                return this;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return this;
            }
        }

        public string Print(string indent)
        {
            string Result = "";
            try
            {
                if (children.Count == 0)
                    return indent + "TAG: [" + Tag + "] Value: [" + Value + "]";

                foreach (BTLV child in children)
                {
                    Result += child.Print(indent + "--") + "\r\n";
                }
                return Result;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return Result;
            }
        }
        public override string ToString()
        {
            return Data;
        }
    }
}
