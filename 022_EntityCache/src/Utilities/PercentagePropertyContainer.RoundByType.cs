/*
 * Keeps one computed amount, _price, that can be driven by a typed-in percent, by a typed-in price
 * for a given quantity, or by a default percent the caller supplies. The setters keep at most one
 * manual input at a time: setting a percent clears the manual price and setting a price clears the
 * percent, and Mode reports which one is active. UpdatePrice recomputes _price from whichever
 * input applies when the quantity or base sum changes, and SetPercentageMode freezes the current
 * state into the requested manual form. Most methods log exceptions and return 0 or false instead
 * of throwing.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Utilities
{
    public class PercentagePropertyContainer
    {
        /// <summary>
        /// Manual percent as typed; non-null only while percent mode is active.
        /// </summary>
        private double? _manualPercent;
        /// <summary>
        /// Manual price as Item1 and the quantity it was entered for as Item2, used to rescale the
        /// price when the quantity changes.
        /// </summary>
        private Tuple<decimal, decimal> _manualPrice;
        private decimal _price;

        public PercentageMode Mode
        {
            get
            {
                try
                {
                    // The setters never leave both manual values set, so with neither set Mode
                    // reports ModePercentage.
                    if (_manualPercent == null && _manualPrice != null)
                        return PercentageMode.ModePriceString;
                    if (_manualPercent != null && _manualPrice == null)
                        return PercentageMode.ModePercentString;
                    return PercentageMode.ModePercentage;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Switching to percent-string mode freezes the current effective percent as the manual
        /// percent; the other two modes freeze the current price against the given quantity.
        /// </summary>
        internal void SetPercentageMode(PercentageMode mode, decimal quantity, decimal orderDetSum,
            EnRoundDecimal? roundType = null)
        {
            try
            {
                switch (mode)
                {
                    case PercentageMode.ModePercentString:
                        SetPercentString(GetPercent(orderDetSum).ToString(), orderDetSum, roundType);
                        break;
                    case PercentageMode.ModePercentage:
                    case PercentageMode.ModePriceString:
                        SetPriceString(GetPrice().ToString(), quantity);
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public decimal GetPercent(decimal orderDetSum)
        {
            try
            {
                // A manual percent wins; otherwise the percent is derived from the price, for
                // example a price of 150 on a sum of 1000 gives 15.000.
                if (_manualPercent != null)
                    return Math.Round((decimal)_manualPercent.Value, 3);
                // A zero or negative price or sum yields 0, which also keeps the division below
                // from dividing by zero.
                if (_price <= 0 || orderDetSum <= 0)
                    return 0;
                return Math.Round(_price * 100 / orderDetSum, 3);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return 0;
            }
        }

        public decimal GetPrice()
        {
            return _price;
        }

        /// <summary>
        /// Returns whether the value actually changed, so callers can skip refreshing when it did
        /// not.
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

        public bool SetPercentString(string percent, decimal orderDetSum, EnRoundDecimal? roundType = null)
        {
            try
            {
                // Entering the same percent again, compared after rounding to 3 decimals, leaves
                // the state unchanged and returns false.
                if (_manualPercent != null &&
                    Math.Round((decimal)_manualPercent, 3) == percent.ParseToDecimal(0m))
                    return false;

                _manualPercent = percent.ParseToDouble();
                _manualPrice = null;
                // Example: a sum of 999 at 10% gives 99.9, so Round gives 100, Ceil gives 100 and
                // Floor gives 99; null or any other type rounds like Round.
                switch (roundType)
                {
                    case EnRoundDecimal.Round:
                        _price = Math.Round(orderDetSum * (decimal)_manualPercent.Value / 100, 0);
                        break;
                    case EnRoundDecimal.Ceil:
                        _price = Math.Ceiling(orderDetSum * (decimal)_manualPercent.Value / 100);
                        break;
                    case EnRoundDecimal.Floor:
                        _price = Math.Floor(orderDetSum * (decimal)_manualPercent.Value / 100);
                        break;
                    default:
                        _price = Math.Round(orderDetSum * (decimal)_manualPercent.Value / 100, 0);
                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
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
        /// Stores the parsed price together with the quantity it applies to and drops any manual
        /// percent.
        /// </summary>
        public void SetPriceString(string price, decimal quantity)
        {
            _manualPercent = null;
            _manualPrice = new(price.ParseToDecimal(0m), quantity);
        }

        /// <summary>
        /// Returns true only when the recomputed price differs from the stored one.
        /// </summary>
        public bool UpdatePrice(decimal newQuantity, decimal sum, decimal defaultPercent, int decimals = 0,
            EnRoundDecimal? roundType = null, decimal rowPrice = 0)
        {
            try
            {
                var price = GetPrice();

                // A null percent compares as false here; a manual percent of zero or less is also
                // skipped, and because setting a percent cleared the manual price, the default
                // percent then applies.
                if (_manualPercent > 0)
                {
                    // GetValueOrDefault turns a null roundType into the enum's default value
                    // before the comparison with None.
                    if (roundType.GetValueOrDefault() != EnRoundDecimal.None)
                    {
                        if (newQuantity != 0 && rowPrice != 0)
                        {
                            // Rounds the per-unit discount by the chosen type before multiplying,
                            // e.g. row price 15 at 10% floored gives 1 per unit, times 3 units gives 3.
                            price = RoundByType(rowPrice * (decimal)_manualPercent.Value / 100, roundType) * newQuantity;
                        }
                        else
                        {
                            // Rounds by the chosen rounding type.
                            price = RoundByType(sum * (decimal)_manualPercent.Value / 100, roundType);
                        }
                    }
                    else
                    {
                        // Without a rounding type, the amount is rounded to the caller's decimals,
                        // for example a sum of 1234 at 10% with 0 decimals gives 123.
                        price = Math.Round(sum * (decimal)_manualPercent.Value / 100, decimals);
                    }
                }
                else if ((_manualPrice?.Item2 ?? 0) > 0)
                {
                    price = Math.Round(newQuantity * _manualPrice.Item1 / _manualPrice.Item2, 0);
                }
                else
                {
                    price = Math.Round(sum * defaultPercent / 100, decimals);
                }

                return SetPrice(price);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return false;
        }

        /// <summary>
        /// Ceil and Round behave as named; any other value, including null, rounds down.
        /// </summary>
        private static decimal RoundByType(decimal value, EnRoundDecimal? roundType)
        {
            switch (roundType)
            {
                case EnRoundDecimal.Round:
                    return Math.Round(value, 0);
                case EnRoundDecimal.Ceil:
                    return Math.Ceiling(value);
                default:
                    return Math.Floor(value);
            }
        }
    }
}
