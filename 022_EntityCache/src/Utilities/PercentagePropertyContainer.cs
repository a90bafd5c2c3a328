/*
 * Keeps an amount (_price) tied to an order-detail sum. The amount can be driven by a typed
 * percent, by a typed price paired with a quantity, or by a default percent. SetPercentString and
 * SetPriceString each set one manual input and clear the other, and Mode reports which one is
 * active. UpdatePrice recomputes _price from the active input when the quantity or sum changes.
 * SetPrice reports whether the stored amount actually changed.
 */
using Serilog;
using System;

namespace EntityCache.Utilities
{
    public class PercentagePropertyContainer
    {
        #region Field
        /// <summary>
        /// _manualPercent is a typed percent, and _manualPrice is a typed price paired with the
        /// quantity it was entered for. Both start null, and the setters here never leave both set.
        /// </summary>
        private double? _manualPercent;
        private Tuple<decimal, decimal> _manualPrice;
        private decimal _price;

        #endregion

        #region property

        /// <summary>
        /// Price when only a typed price is held, Percent when only a typed percent is held, and
        /// Automatic when neither is.
        /// </summary>
        public PacketParser.Entities.PercentageMode Mode
        {
            get
            {
                try
                {
                    if (_manualPercent == null && _manualPrice != null)
                        return PacketParser.Entities.PercentageMode.Price;

                    if (_manualPercent != null && _manualPrice == null)
                        return PacketParser.Entities.PercentageMode.Percent;

                    return PacketParser.Entities.PercentageMode.Automatic;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Freezes the current state into a manual input. Percent stores the current percent of
        /// orderDetSum (for example, _price 50 of a sum of 1000 stores 5) and recomputes _price
        /// with roundType. Automatic and Price both store the current _price against quantity, so
        /// asking for Automatic still ends in Price mode.
        /// </summary>
        internal void SetPercentageMode(PacketParser.Entities.PercentageMode mode, decimal quantity, decimal orderDetSum,
            PacketParser.Entities.EnRoundDecimal? roundType = null)
        {
            try
            {
                switch (mode)
                {
                    case PacketParser.Entities.PercentageMode.Percent:
                        SetPercentString(GetPercent(orderDetSum).ToString(), orderDetSum, roundType);
                        break;
                    case PacketParser.Entities.PercentageMode.Automatic:
                    case PacketParser.Entities.PercentageMode.Price:
                        SetPriceString(GetPrice().ToString(), quantity);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Method

        /// <summary>
        /// A typed percent wins, rounded to three places. Otherwise the percent comes from _price;
        /// for example, 25 of 800 gives 3.125. A zero or negative price or sum returns 0, so no
        /// division by zero occurs.
        /// </summary>
        public decimal GetPercent(decimal orderDetSum)
        {
            try
            {
                if (_manualPercent != null)
                    return Math.Round((decimal)_manualPercent.Value, 3);

                if (_price <= 0 || orderDetSum <= 0)
                    return 0;

                return Math.Round(_price * 100 / orderDetSum, 3);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
        }

        public decimal GetPrice()
        {
            return _price;
        }

        /// <summary>
        /// The result tells callers, including UpdatePrice, whether the amount changed.
        /// </summary>
        public bool SetPrice(decimal price)
        {
            if (_price == price)
                return false;

            _price = price;
            return true;
        }

        public void ResetPercentString()
        {
            _manualPercent = null;
        }

        /// <summary>
        /// Returns false without changing anything when the parsed percent equals the held one at
        /// three places. Otherwise it stores the percent, drops any typed price and recomputes
        /// _price from orderDetSum. For example, 7.5 percent of 1230 is 92.25, giving 92 by Round,
        /// 93 by Ceiling and 92 by Floor.
        /// </summary>
        public bool SetPercentString(string percent, decimal orderDetSum, PacketParser.Entities.EnRoundDecimal? roundType = null)
        {
            try
            {
                if (_manualPercent != null && Math.Round((decimal)_manualPercent, 3) == PacketParser.Utilities.ParseToDecimal(percent))
                    return false;

                _manualPercent = PacketParser.Utilities.ParseToDouble(percent, 0, 3);
                _manualPrice = null;

                switch (roundType ?? PacketParser.Entities.EnRoundDecimal.Round)
                {
                    case PacketParser.Entities.EnRoundDecimal.Round:
                        // Math.Round on decimal rounds halves to even, so 12.5 becomes 12 and 13.5
                        // becomes 14.
                        _price = Math.Round(orderDetSum * (decimal)_manualPercent.Value / 100, 0);
                        break;
                    case PacketParser.Entities.EnRoundDecimal.Ceiling:
                        _price = Math.Ceiling(orderDetSum * (decimal)_manualPercent.Value / 100);
                        break;
                    case PacketParser.Entities.EnRoundDecimal.Floor:
                        _price = Math.Floor(orderDetSum * (decimal)_manualPercent.Value / 100);
                        break;
                    default:
                        _price = Math.Round(orderDetSum * (decimal)_manualPercent.Value / 100, 0);
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public void ResetPriceString()
        {
            _manualPrice = null;
        }

        public void Reset()
        {
            ResetPercentString();
            ResetPriceString();
        }

        /// <summary>
        /// Stores the parsed price together with the quantity it applies to, so UpdatePrice can
        /// scale it later, and drops any typed percent.
        /// </summary>
        public void SetPriceString(string price, decimal quantity)
        {
            _manualPercent = null;
            _manualPrice = new Tuple<decimal, decimal>(PacketParser.Utilities.ParseToDecimal(price), quantity);
        }

        /// <summary>
        /// Recomputes _price in priority order: a positive typed percent, then a typed price with a
        /// positive quantity, then defaultPercent of sum. The result goes through SetPrice, so the
        /// method returns true only when the amount changed. Exceptions are logged and give false.
        /// </summary>
        public bool UpdatePrice(decimal newQuantity, decimal sum, decimal defaultPercent, int decimals = 0,
            PacketParser.Entities.EnRoundDecimal? roundType = null, decimal rowPrice = 0)
        {

            try
            {
                var newPrice = GetPrice();

                // Comparing a null nullable with > is false, so a missing or zero percent falls
                // through to the other branches.
                if (_manualPercent > 0)
                {
                    if ((roundType ?? PacketParser.Entities.EnRoundDecimal.Round) != PacketParser.Entities.EnRoundDecimal.Round)
                    {
                        if (newQuantity != 0 && rowPrice != 0)
                        {
                            // Ceiling (for Ceiling) or flooring per unit before multiplying can
                            // differ from doing it on the total. For example, 10 percent of a
                            // rowPrice of 335 at quantity 3 floors to 33 × 3 = 99, while 10 percent
                            // of a sum of 1005 floors to 100.
                            newPrice = (roundType == PacketParser.Entities.EnRoundDecimal.Ceiling
                                ? Math.Ceiling(rowPrice * (decimal)_manualPercent.Value / 100)
                                : Math.Floor(rowPrice * (decimal)_manualPercent.Value / 100)) * newQuantity;
                        }
                        else
                            newPrice = roundType == PacketParser.Entities.EnRoundDecimal.Ceiling
                                ? Math.Ceiling(sum * (decimal)_manualPercent.Value / 100)
                                : Math.Floor(sum * (decimal)_manualPercent.Value / 100);
                    }
                    else
                        newPrice = Math.Round(sum * (decimal)_manualPercent.Value / 100, decimals);
                }
                else if((_manualPrice?.Item2 ?? 0) > 0)
                {
                    // Scales the typed price by the quantity ratio; for example, 150 typed at
                    // quantity 3 becomes 250 at quantity 5. Rounding here is always to whole
                    // units, whatever decimals says.
                    newPrice = Math.Round(newQuantity * _manualPrice.Item1 / _manualPrice.Item2, 0);
                }
                else
                {
                    // No manual input: for example, 9 percent of 1234 is 111.06, which gives 111
                    // when decimals is 0.
                    newPrice = Math.Round(sum * defaultPercent / 100, decimals);
                }

                return SetPrice(newPrice);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return false;
        }

        #endregion
    }
}
