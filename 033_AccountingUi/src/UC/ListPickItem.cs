using System;

namespace AccountingUi.UC
{
    /// <summary>A row of the input dialogs' pickers: its Guid (the value) and Name (the text shown).</summary>
    internal sealed class ListPickItem
    {
        public ListPickItem(Guid guid, string name)
        {
            Guid = guid;
            Name = name;
        }

        public Guid Guid { get; }
        public string Name { get; }
    }
}
