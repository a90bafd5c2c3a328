using System.Threading.Tasks;
using Device587;
using PacketParser.BusinessLayer;

namespace TimeAttendanceDAL.Connection.Class
{
  /// <summary>The 587 terminal's users, through its client (the stand-in stubs/Device587).</summary>
  public partial class Device587Manager
  {
    private readonly Terminal587Client _client = new Terminal587Client();

    public Task<ReturnedSaveFuncInfo> SetUserAsync(short id, string name)
    {
      var ret = new ReturnedSaveFuncInfo();
      if (!_client.SetUser(id, name))
        ret.AddError($"کاربر {id} در دستگاه 587 ثبت نشد: دستگاه متصل نیست");
      return Task.FromResult(ret);
    }

    /// <summary>The name the terminal holds for the user; null when it has none or is not connected.</summary>
    public Task<string> GetUserAsync(short id) => Task.FromResult(_client.GetUser(id));

    public void Dispose() => _client.Disconnect();
  }
}
