using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// ConfigureAwait(false) under a shorter name, as the coupon repository awaits its calls.
    /// </summary>
    internal static class TaskConfigureExtensions
    {
        public static ConfiguredTaskAwaitable ConfigureAwaitFalse(this Task task) => task.ConfigureAwait(false);

        public static ConfiguredTaskAwaitable<T> ConfigureAwaitFalse<T>(this Task<T> task) => task.ConfigureAwait(false);

        public static ConfiguredValueTaskAwaitable ConfigureAwaitFalse(this ValueTask task) => task.ConfigureAwait(false);
    }
}
