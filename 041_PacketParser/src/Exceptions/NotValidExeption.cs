using System;
using System.Collections.Generic;

namespace PacketParser.Exceptions
{
    /// <summary>
    /// Thrown when a record fails validation; its message is the given heading followed by each
    /// validation error on its own line.
    /// </summary>
    public class NotValidExeption : Exception
    {
        public NotValidExeption(string message) : base(message)
        {
        }

        public List<string> ValidationErrors { get; } = new List<string>();

        public override string Message => ValidationErrors.Count == 0
            ? base.Message
            : base.Message + string.Join(Environment.NewLine, ValidationErrors);
    }
}
