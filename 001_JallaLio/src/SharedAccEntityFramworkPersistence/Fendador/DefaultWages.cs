/*
 * Builds the default wage rows for a context as a list of WageBusiness objects. Each row has a
 * transaction range, a calculation method, a price or percent, a wage type and a master type.
 * ListDefaultData calls SetDef once per row, and SetDef gives each row a fresh Guid, so every call
 * produces new keys. Failures are logged through WebErrorLog and become null.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.Entities;

namespace SharedAccEntityFramworkPersistence.Fendador
{
    public class DefaultWages
    {
        /// <summary>
        /// master defaults to Core, so only calls that pass ImportExport get another master type.
        /// An exception is logged and turned into null, and the caller still adds that null to the
        /// list.
        /// </summary>
        private static WageBusiness SetDef(string contextGuid, string name, EnWageCalculationMethod calculationMethod, decimal minTransaction, decimal maxTransaction, decimal price, EnWageType type, EnKhazaneMaster master = EnKhazaneMaster.Core)
        {
            try
            {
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
                    MasterType = master
                };
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        public static List<WageBusiness> ListDefaultData(string contextGuid)
        {
            try
            {
                var list = new List<WageBusiness>();
                #region Bank Wage 
                #region Bank Sepah
                // Fifteen Card tiers of 10,000,000 each cover 0 to 150,000,000, and the price
                // rises by 2,800 per tier. Tier k (counting from 0) spans k*10,000,000 to
                // (k+1)*10,000,000 at 7,200 + 2,800*k, so 35,000,000 falls in k = 3 at 15,600.
                // Neighbouring tiers share their boundary value, e.g. 10,000,000 is the max of the
                // first tier and the min of the second.
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 0.ToDecimal(), 10000000.ToDecimal(), 7200.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 10000000.ToDecimal(), 20000000.ToDecimal(), 10000.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 20000000.ToDecimal(), 30000000.ToDecimal(), 12800.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 30000000.ToDecimal(), 40000000.ToDecimal(), 15600.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 40000000.ToDecimal(), 50000000.ToDecimal(), 18400.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 50000000.ToDecimal(), 60000000.ToDecimal(), 21200.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 60000000.ToDecimal(), 70000000.ToDecimal(), 24000.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 70000000.ToDecimal(), 80000000.ToDecimal(), 26800.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 80000000.ToDecimal(), 90000000.ToDecimal(), 29600.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 90000000.ToDecimal(), 100000000.ToDecimal(), 32400.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 100000000.ToDecimal(), 110000000.ToDecimal(), 35200.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 110000000.ToDecimal(), 120000000.ToDecimal(), 38000.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 120000000.ToDecimal(), 130000000.ToDecimal(), 40800.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 130000000.ToDecimal(), 140000000.ToDecimal(), 43600.ToDecimal(), EnWageType.Card));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 140000000.ToDecimal(), 150000000.ToDecimal(), 46400.ToDecimal(), EnWageType.Card));

                // InternalHavale has a single Price row of 4,500 over 0 to 1,000,000,000.
                list.Add(SetDef(contextGuid, ("حواله درون بانکی"), EnWageCalculationMethod.Price, 0.ToDecimal(), 1000000000.ToDecimal(), 4500.ToDecimal(), EnWageType.InternalHavale));

                // Paya_Personal uses Percent with PriceOrPercent 0.01 and bounds 3,000 and 75,000.
                // Paya_Group is a Price of 15,000 with both bounds 0.
                list.Add(SetDef(contextGuid, ("انتقال وجه پایا (شخصی)"), EnWageCalculationMethod.Percent, 3000.ToDecimal(), 75000.ToDecimal(), 0.01m, EnWageType.Paya_Personal));
                list.Add(SetDef(contextGuid, ("انتقال وجه پایا (گروهی)"), EnWageCalculationMethod.Price, 0.ToDecimal(), 0.ToDecimal(), 15000.ToDecimal(), EnWageType.Paya_Group));

                // Satna uses Percent with PriceOrPercent 0.02 and bounds 0 to 350,000.
                list.Add(SetDef(contextGuid, ("انتقال وجه ساتنا"), EnWageCalculationMethod.Percent, 0.ToDecimal(), 350000.ToDecimal(), 0.02m, EnWageType.Satna));

                #endregion

                #region Bank Contemporary
                // The ImportExport master gets two Card rows: a Price of 1,200 up to 6,000,000,
                // then Percent 0.0002 from 6,000,000 with a max of 0, the same zero max as the
                // Paya_Group row.
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Price, 0.ToDecimal(), 6000000.ToDecimal(), 1200.ToDecimal(), EnWageType.Card, EnKhazaneMaster.ImportExport));
                list.Add(SetDef(contextGuid, ("کارت به کارت"), EnWageCalculationMethod.Percent, 6000000.ToDecimal(), 0.ToDecimal(), 0.0002m, EnWageType.Card, EnKhazaneMaster.ImportExport));
                #endregion

                #endregion
                // The list holds 21 rows in insertion order: 15 Card rows, then InternalHavale,
                // Paya_Personal, Paya_Group and Satna, then the two ImportExport rows.
                return list;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // On failure the caller gets null rather than a partial list.
                return null;
            }
        }
    }
}
