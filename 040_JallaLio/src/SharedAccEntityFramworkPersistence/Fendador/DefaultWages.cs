/*
 * Builds the default wage (fee) table for one context as a list of WageBusiness objects, each made
 * by SetDef with a fresh Guid, so IDs differ on every call. Most rows are fixed-fee FundTransfer
 * tiers over consecutive amount ranges under the Invest master; single rows cover in-bank
 * withdrawal, personal and group IBAN transfers and Satna transfers; the final two rows are
 * Income-master FundTransfer rates. Each row stores its bounds in MinTransaction and
 * MaxTransaction and its amount or rate in PriceOrPercent, and choosing a row for an amount is
 * left to the consumer.
 */
namespace SharedAccEntityFramworkPersistence.Fendador
{
    using System;
    using System.Collections.Generic;
    using EntityCache.Business.Global;
    using PacketParser.Entities;
    using Serilog;

    public class DefaultWages
    {
        /// <summary>
        /// Replaced with a new list on each ListDefaultData call, so it only holds the latest
        /// result.
        /// </summary>
        private static List<WageBusiness> list = new List<WageBusiness>();

        /// <summary>
        /// master defaults to Invest, but every call in ListDefaultData passes it explicitly; on an
        /// exception this logs and returns null, and that null is still added to the list.
        /// </summary>
        private static WageBusiness SetDef(string contextGuid, string name, EnWageCalculationMethod calculationMethod, decimal minTransaction, decimal maxTransaction, decimal price, EnWageType type, EnKhazaneMaster master = EnKhazaneMaster.Invest)
        {
            try
            {
                // PriceOrPercent takes price unchanged, so a Percent row keeps its rate exactly as
                // written, such as 0.01m, and a Fixed row keeps its amount, such as 7200m.
                return new WageBusiness(contextGuid)
                {
                    Name = name,
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    Status = true,
                    CalculationMethod = calculationMethod,
                    MaxTransaction = maxTransaction,
                    MinTransaction = minTransaction,
                    PriceOrPercent = price,
                    Type = type,
                    MasterType = master,

                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        public static List<WageBusiness> ListDefaultData(string contextGuid)
        {
            try
            {
                // A fresh list keeps repeated calls from piling up duplicate rows; a full run
                // yields 21 rows.
                list = new List<WageBusiness>();

                // Fifteen fixed tiers, each 10,000,000 wide from 0 to 150,000,000, with the fee
                // rising by 2,800 per tier: 7,200 + 2,800 × k, so tier k = 14 gives 46,400.
                // Adjacent tiers share an endpoint (10,000,000 is both the max of the first tier
                // and the min of the second), and nothing here decides which tier an amount on a
                // boundary belongs to.
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 0, maxTransaction: 10000000m, price: 7200m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 10000000m, maxTransaction: 20000000m, price: 10000m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 20000000m, maxTransaction: 30000000m, price: 12800m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 30000000m, maxTransaction: 40000000m, price: 15600m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 40000000m, maxTransaction: 50000000m, price: 18400m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 50000000m, maxTransaction: 60000000m, price: 21200m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 60000000m, maxTransaction: 70000000m, price: 24000m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 70000000m, maxTransaction: 80000000m, price: 26800m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 80000000m, maxTransaction: 90000000m, price: 29600m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 90000000m, maxTransaction: 100000000m, price: 32400m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 100000000m, maxTransaction: 110000000m, price: 35200m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 110000000m, maxTransaction: 120000000m, price: 38000m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 120000000m, maxTransaction: 130000000m, price: 40800m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 130000000m, maxTransaction: 140000000m, price: 43600m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 140000000m, maxTransaction: 150000000m, price: 46400m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Invest));

                // کف کمسیون درون بانک ۳۰ تومن - سقف ۱ میلیارد
                list.Add(SetDef(contextGuid, "حواله درون بانکی", EnWageCalculationMethod.Fixed, minTransaction: 0m, maxTransaction: 1000000000m, price: 30m, type: EnWageType.Withdrawal, master: EnKhazaneMaster.Invest));


                // کف و سقف زیر ۲۵۰۰۰۰ پایا شخصی
                list.Add(SetDef(contextGuid, "انتقال وجه پایا (شخصی)", EnWageCalculationMethod.Percent, minTransaction: 200m, maxTransaction: 2500m, price: 0.01m, type: EnWageType.IbanTransfer, master: EnKhazaneMaster.Invest));

                // کف و سقف پایا گروهی
                list.Add(SetDef(contextGuid, "انتقال وجه پایا (گروهی)", EnWageCalculationMethod.Fixed, minTransaction: 0m, maxTransaction: 0m, price: 1000m, type: EnWageType.IbanTransfer_GroupTransaction, master: EnKhazaneMaster.Invest));

                // کف و سقف زیر ۲۵۰۰۰۰ ساتنا
                list.Add(SetDef(contextGuid, "انتقال وجه ساتنا", EnWageCalculationMethod.Percent, minTransaction: 0m, maxTransaction: 250000m, price: 0.02m, type: EnWageType.SatnaTransfer, master: EnKhazaneMaster.Invest));

                // کف و سقف کارت به کارت بین یک حساب به حساب دیگر در خزانه داری
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Fixed, minTransaction: 0m, maxTransaction: 6000000m, price: 1200m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Income));
                // Continues the previous Income row from 6,000,000 with a percent rate and
                // MaxTransaction 0; the group IBAN row also stores 0 for both bounds, and how a 0
                // bound is read is up to the code that uses the table.
                list.Add(SetDef(contextGuid, "کارت به کارت", EnWageCalculationMethod.Percent, minTransaction: 6000000m, maxTransaction: 0m, price: 0.0002m, type: EnWageType.FundTransfer, master: EnKhazaneMaster.Income));

                return list;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Callers get null here instead of a partial list.
                return null;
            }
        }
    }
}
