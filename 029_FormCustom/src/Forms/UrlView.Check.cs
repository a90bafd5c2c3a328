using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace FormCustom.Forms;

public partial class UrlView
{
    /// <summary>
    /// The check SetUrlAsync makes, for callers that hold only the address (the service manager's hub
    /// address); a cancelled token gives an error without asking the server.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> CheckUrlValidationAsync(string url, CancellationToken token)
    {
        if (token.IsCancellationRequested)
            return new ReturnedSaveFuncInfo().AddErrorTokenIsCancelled();
        return await FrmUrlBuilder.CheckUrlValidationAsync(url);
    }
}
