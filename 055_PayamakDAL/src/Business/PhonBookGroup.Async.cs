using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    /// <summary>
    /// The awaitable forms the phone-book group controls call: load one group by id, and save it,
    /// off the UI thread over the same DAL calls as the constructor and Save.
    /// </summary>
    public partial class PhonBookGroup
    {
        public static Task<PhonBookGroup> GetAsync(int id) => Task.Run(() => new PhonBookGroup((short)id));

        public Task<bool> SaveAsync(CancellationToken token) => Task.Run(Save, token);
    }
}
