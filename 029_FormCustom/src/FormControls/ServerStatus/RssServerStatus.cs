/*
 * Reads an RSS feed of server status entries into a list of RssServerStatus objects, one per item
 * element with a distinct link. IsUptime treats an entry as up when its description contains
 * "successful" in any letter case. Errors from the download are returned in the result. Errors in
 * a single item are logged and that item is skipped.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace FormCustom.FormControls.ServerStatus
{
    public class RssServerStatus
    {
        public string title { get; set; }
        public string link { get; set; }
        public string description { get; set; }
        public DateTime pubDate { get; set; }

        public int Duration { get; set; }

        public bool IsUptime { get { return this.description.ToLower().Contains("successful"); } }

        /// <summary>
        /// Downloads the feed synchronously, and checks cancellation only once, after the download
        /// and before the items are parsed.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<RssServerStatus>>> ReadRssContent(string url, CancellationToken token)
        {

            ReturnedSaveFuncInfoWithValue<List<RssServerStatus>> res = new ReturnedSaveFuncInfoWithValue<List<RssServerStatus>>();
            res.value = new List<RssServerStatus>();
            try
            {
             

                using (WebClient webClient = new WebClient())
                {

                    XDocument xDocument = XDocument.Parse(webClient.DownloadString(url));


                    if (token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled("token is Cancelled!");


                    foreach (var item in xDocument.Descendants("item").ToList())
                    {
                        try
                        {
                            var rss = new RssServerStatus();

                            // A missing child element makes Element return null and throws here,
                            // as does a pubDate that DateTime.Parse cannot read. The inner catch
                            // logs the item's elements and moves on to the next item.
                            rss.title = item.Element("title").Value ?? "";
                            rss.link = item.Element("link").Value ?? "";
                            rss.description = item.Element("description").Value ?? "";
                            rss.pubDate = DateTime.Parse(item.Element("pubDate").Value);

                            // When two items share a link, the first one found is kept.
                            if (res.value.Count(p => p.link == rss.link) <= 0)
                                res.value.Add(rss);
                        }
                        catch (WebException web)
                        {

                            res.AddReturnedValue(web);
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex, "nodeName:" + item?.Name + "//" + string.Join("**", item?.Elements()?.Select(p => $"elementName:{p?.Name} value is {p?.Value}")));
                        }
                    }

                }



            }
            catch (WebException web)
            {

                res.AddReturnedValue(web);

            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex, "333");
                res.AddReturnedValue(ex);
            }


            return res;
        }

    }
}
