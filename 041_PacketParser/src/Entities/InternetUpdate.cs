using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A program whose files the updater asks for (Source) and the version it has (Version, "0" for none).
    /// </summary>
    public class InternetUpdate
    {
        public FileManagement_Parts Source { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// The files the named programs need, as the file service lists them; an answer with a failed status
        /// when the service cannot be reached.
        /// </summary>
        public static async Task<WebResponse<List<WebFileInfo>>> GetFromApi(List<InternetUpdate> updates, CancellationToken token = default)
        {
            var res = await HttpHelpers.PostToApi<List<WebFileInfo>, List<InternetUpdate>>(updates, HttpHelpers.ApiUrl + "FileInfo/GetAllByParts").ConfigureAwait(false);
            return res.value ?? new WebResponse<List<WebFileInfo>> { HttpClietnStatusCode = HttpStatusCode.ServiceUnavailable, Description = res.ErrorMessage };
        }
    }
}
