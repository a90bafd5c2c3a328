/*
 * One page of a listed reply: the items in Results, plus the current page, page count, total item
 * count and a message.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using System.Collections.Generic;

namespace PacketParser.DepartmentApiModel
{
    public class PagedResponseModel<T>
    {
        public int CurrentPage { get; set; }
        public int Pages { get; set; }
        public int TotalItemCount { get; set; }
        public List<T> Results { get; set; }
        public string Message { get; set; }
    }
}
