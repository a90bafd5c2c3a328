using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A file published for download (name, URL, version, CRC), as the server lists it.
    /// </summary>
    public class WebFileManagement : Serializable<WebFileManagement>
    {
        public int Id { get; set; }
        public long CRC { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateM in the Shamsi calendar, as the server stores it beside DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string Description { get; set; }
        public string FileName { get; set; }
        public string FullURL { get; set; }
        public string PageURL { get; set; }
        public int PartID { get; set; }
        public string Title { get; set; }
        public int Version { get; set; }
        public string VersionTXT { get; set; }

        /// <summary>
        /// The newest published file of a program, as the file service lists it; Data is null when the
        /// service cannot be reached.
        /// </summary>
        public static Task<WebResponse<WebFileManagement>> GetLastVersionByPartFromApi(FileManagement_Parts part, CancellationToken token = default)
        {
            return Utilities.GetFromApi<WebFileManagement>($"{HttpHelpers.ApiUrl}FileManagement/GetLastVersionByPart/{(short)part}", token);
        }
    }
}
