using System.Collections.Generic;

namespace PacketParser.SiteManagementApiModel
{
    /// <summary>
    /// One page of a list the site-management service returns: its rows, each wrapping one item.
    /// </summary>
    public class WebPageContainer<T>
    {
        public List<WebPageContainerItem<T>> Items { get; set; } = new List<WebPageContainerItem<T>>();
    }

    public class WebPageContainerItem<T>
    {
        public T Item { get; set; }
    }
}
