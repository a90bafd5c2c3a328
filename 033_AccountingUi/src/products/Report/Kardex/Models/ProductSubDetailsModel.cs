/*
 * Holds the inputs for one product's kardex sub-report in one depot, plus the rows shown for it.
 * CreateModel is the only way to build the outer model, because its constructor is private. It
 * copies the given kardex sequence into a list, and returns null instead of a model if that
 * throws, for example on a null sequence. Each display row stores decimal quantities and exposes
 * text properties that cut them to whole numbers and append a unit name.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AccountingUi.Products.Report.Kardex.Models
{
    internal class ProductSubDetailsModel
    {


        /// <summary>
        /// Private, so instances come only from CreateModel.
        /// </summary>
        ProductSubDetailsModel()
        {
        }

        public List<KardexBusiness> KardexList { get; private set; }
        public Guid DepotGuid { get; private set; }
        public Guid ProductGuid { get; private set; }
        public string ContextGuid { get; private set; }
        public ProductCompactBusiness Product { get; set; }

        public List<ProductSubDetailsModelForDisplay> ModelForDisplayList { get; set; }

        /// <summary>
        /// kardexl is enumerated once by ToList, so KardexList is a fixed snapshot that later
        /// changes to the source sequence do not reach. Product and ModelForDisplayList are left
        /// null here. Callers must check for a null result, since any exception is only logged.
        /// </summary>
        public static ProductSubDetailsModel CreateModel(string contextguid, Guid productGuid, Guid depotGuid, IEnumerable<KardexBusiness> kardexl)
        {
            ProductSubDetailsModel md = null;

            try
            {
                md = new ProductSubDetailsModel()
                {
                    DepotGuid = depotGuid, ProductGuid = productGuid, KardexList = kardexl.ToList(), ContextGuid = contextguid
                };
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return md;
        }
    }


    class ProductSubDetailsModelForDisplay
    {
        public string Title { get; set; }
        public string KharidAnbar { get; set; }
        public string ForoshAnbar { get; set; }
        public string VahedName { get; set; }
        public short SanadType { get; set; }
        public int FactorCountVorod { get; set; }
        public int FactorCountKhoroj { get; set; }
        public string ProductVahedName { get; set; }
        public decimal VorodQT { get; set; }
        /// <summary>
        /// The cast to int truncates toward zero, so 12.7 shows as 12 and -3.9 as -3. A decimal
        /// beyond the int range throws OverflowException, which is logged and turned into an empty
        /// string.
        /// </summary>
        public string VorodQTForDisplay
        {
            get
            {
                try
                {
                    string st = " مقدار ";
                    int i = (int)VorodQT; return st + i.ToString() + "  " + this.VahedName;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
        }
        public decimal KhorojQT { get; set; }
        public string KhorojQTForDisplay
        {
            get
            {
                try
                {
                    string st = " مقدار ";
                    int i = (int)KhorojQT; return st + i.ToString() + "  " + this.VahedName;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
        }
        public decimal MoadelVorodQT { get; set; }
        /// <summary>
        /// This and MoadelKhorojQTForDisplay take their unit from ProductVahedName, while the other
        /// three quantity texts use VahedName.
        /// </summary>
        public string MoadelVorodQTForDisplay
        {
            get
            {
                try
                {
                    string st = " مقدار ";
                    int i = (int)MoadelVorodQT; return st + i.ToString() + "  " + this.ProductVahedName;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
        }
        public decimal MoadelKhorojQT { get; set; }
        public string MoadelKhorojQTForDisplay
        {
            get
            {
                try
                {
                    string st = " مقدار ";
                    int i = (int)MoadelKhorojQT; return st + i.ToString() + "  " + this.ProductVahedName;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
        }
        /// <summary>
        /// This value is not stored but recomputed from VorodQT minus KhorojQT on each read. The
        /// subtraction is done in decimal before truncating, so 10.6 in and 3.8 out gives 6.8,
        /// shown as 6. Truncating each value first would give 10 - 3 = 7.
        /// </summary>
        public string BaghimandeQTForDisplay
        {
            get
            {
                try
                {
                    string st = " مقدار ";
                    int i = (int)(VorodQT - KhorojQT); return st + i.ToString() + "  " + this.VahedName;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
        }
    }

}
