/*
 * Converts between a base price and a profit in two modes chosen by upToDown: markup on the cost,
 * or margin taken from the sale price. Any exception is logged to the web error log and the result
 * becomes zero.
 */
using System;
namespace PacketParser.Assistance
{
	public static class FinancialCalculator
	{
		public static decimal CalculateProfit(decimal price, decimal percent, bool upToDown, int digitAfterPoint)
		{
			try
			{
				if (!upToDown)
				{
					return Math.Round(price * (percent / 100), digitAfterPoint);
				}
				else
				{
					if (percent >= 100)
						return 0;
					if (1 - (percent / 100) <= 0)
						return (decimal)0;
					// Margin mode: price 80 and percent 20 give 80 * (1/0.8 - 1) = 20, so a sale
					// of 100 carries 20 percent margin.
					return Math.Round(price * ((1 / (1 - (percent / 100))) - 1), digitAfterPoint);
				}
			}
			catch (Exception ex)
			{
				_ = Entities.WebErrorLog.Instance.StartLog(ex);
				return 0;
			}

		}
		public static decimal CalculateProfitPercent(decimal sell, decimal kardex, bool upToDown, int digitForRound)
		{
			try
			{
				// Example: sell 100 and kardex 80 give 20 percent of the sale here, and 25 percent
				// of kardex in the other branch.
				if (upToDown)
				{
					if (sell <= 0)
						return 0;
					else
						return Math.Round(100 * (sell - kardex) / sell, digitForRound);
				}
				else
				{
					if (kardex <= 0)
						return 0;
					else
						return Math.Round(100 * (sell - kardex) / kardex, digitForRound);
				}
			}
			catch (Exception ex)
			{
				_ = Entities.WebErrorLog.Instance.StartLog(ex);
				return 0;
			}

		}
	}
}
