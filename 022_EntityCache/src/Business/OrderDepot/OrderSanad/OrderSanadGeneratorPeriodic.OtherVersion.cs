/*
 * Periodic sanad generator that uses the base class behavior unchanged.
 */
namespace EntityCache.Business.OrderDepot.OrderSanad
{
	public class OrderSanadGeneratorPeriodic : OrderSanadGeneratorBase
	{

	}
}
