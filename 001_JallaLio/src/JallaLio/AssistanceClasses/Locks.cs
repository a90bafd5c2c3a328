/*
 * Exposes one lazily created Locks singleton over BaseLocks through a nested holder class.
 */
using PacketParser.Assistance;
using System.Threading;
namespace JallaLio.AssistanceClasses
{
	internal class Locks : BaseLocks
	{
		private class NestedLocks
		{
			internal static readonly Locks Instance;

			static NestedLocks()
			{
				Instance = new Locks();
			}
		}
		public static Locks LocksInstance => NestedLocks.Instance;

		public Locks() : base(60) { }
		/// <summary>
		/// Counts of one let only one holder at a time.
		/// </summary>
		public static System.Threading.SemaphoreSlim KardexRefreshSemaphore { get; private set; } = new System.Threading.SemaphoreSlim(1, 1);

	}
}
