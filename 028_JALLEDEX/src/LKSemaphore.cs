/*
 * Shares one static semaphore, so at most one caller at a time holds it.
 */
using System.Threading;
namespace JALLEDEX

{
    public class LKSemaphore
    {
       
        static readonly SemaphoreSlim _sema = new SemaphoreSlim(1, 1);        //value of SemaphoreSlim(initialCount, maxCount)
        /// <summary>
        /// All callers get this same instance, so waits anywhere exclude each other.
        /// </summary>
        public static SemaphoreSlim LKSemaphoreUnit { get { return _sema; } }

    }

}
