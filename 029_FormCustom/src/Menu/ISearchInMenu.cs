using System.Collections.Generic;

namespace FormCustom.Menu
{
    /// <summary>A menu whose items <see cref="UcSearchInMenuStrip"/> searches.</summary>
    public interface ISearchInMenu
    {
        IEnumerable<SearchInMenuStrip> ListItems { get; }
    }
}
