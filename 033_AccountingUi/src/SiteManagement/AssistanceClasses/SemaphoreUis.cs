/*
 * Holds one shared SemaphoreSlim that lets only one holder in at a time.
 */
using System.Threading;

namespace AccountingUi.SiteManagement.AssistanceClasses
{
    public class SemaphoreUis
    {
        public SemaphoreUis() { }

        public static SemaphoreSlim FrmNewsMainSemaphore { get; private set; } = new SemaphoreSlim(1, 1);
    }
}
