/*
 * Generic class whose constructor takes an API URL but keeps nothing.
 */
using System.Net.Http;

namespace PacketParser
{
    public class WebApiManager<T>
    {
        public WebApiManager(string apiUrl)
        {

        }
    }
}
