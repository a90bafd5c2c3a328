using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Attendance.InterFaces
{    /// <summary>
     /// گزارش تردد را به عنوان ورودی می گیرد و در ترمینال نمایش میدهد
     /// </summary>
    public interface IReportViewer
    {
        /// <summary>
        /// Takes untyped rows, so whatever shape the caller passes is what gets shown.
        /// </summary>
        Task ShowAllTaradodReportAsync(List<object> data, CancellationToken token);
    }
}
