/*
 * Models one detail line of a shape-based order: X, Y and Z, a Count, a ShapeType and a
 * ShapeInformation choice. Mohit and Masahat choose a formula by ShapeType, TotalMohit and
 * TotalMasahat scale those by Count, and GetDescription turns the same values into a Persian text
 * line. Each computed member opens a JaegerMonitor scope named after itself, and logs and rethrows
 * any exception. Display strings swap the decimal dot for "/".
 */
using EntityCache.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;

namespace EntityCache.Business.OrderDepot
{
    public class AbadDetBusiness : IAbadDet, IHasContext
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public decimal X { get; set; }

        /// <summary>
        /// Math.Round to 3 places followed by the double cast drops trailing zeros, so 2.5000 shows
        /// as "2/5" and 1.23456 as "1/235" under a culture that writes a dot.
        /// </summary>
        public string XForDisplay { get { return ((decimal)(double)Math.Round(X, 3)).ToString().Replace(".", "/"); } }
        public decimal Y { get; set; }

        public string YForDisplay { get { return ((decimal)(double)Math.Round(Y, 3)).ToString().Replace(".", "/"); } }
        public decimal Z { get; set; }

        public string ZForDisplay { get { return ((decimal)(double)Math.Round(Z, 3)).ToString().Replace(".", "/"); } }
        public decimal Count { get; set; }

        public string CountForDisplay { get { return ((decimal)(double)Math.Round(Count, 3)).ToString().Replace(".", "/"); } }
        public Shape ShapeType { get; set; }
        public ShapeInfo ShapeInformation { get; set; }

        [Obsolete]
        public int DetailID { get; set; }

        /// <summary>
        /// Holds the context identifier given to the constructor; other business calls use it to
        /// find the right cache.
        /// </summary>
        public string ContextGuid { get; set; }

        #region instanse

        /// <summary>
        /// Triangle gives (X+Y)*2, Circle gives 2*π*X using a decimal literal for π, and
        /// RectangularSolid sums the six face areas. Any other shape falls out of the switch and
        /// reaches the return 0 after the monitor scope closes.
        /// </summary>
        public decimal Mohit
        {
            get
            {
                using (var j = new PacketParser.Entities.JaegerMonitor(methodName: nameof(Mohit)))
                {
                    try
                    {
                        switch (ShapeType)
                        {
                            case Shape.Triangle:
                                return (X + Y) * 2;
                            case Shape.Circle:
                                return 2 * (3.14159265358979m * X);
                            case Shape.RectangularSolid:
                                // Example: X=1, Y=2 and Z=3 gives 4+6+12=22.
                                return (X * Y * 2) + (X * Z * 2) + ((Y * Z * 2));
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Triangle gives X*Y, Circle gives π*X², RectangularSolid gives X*Y*Z, and any other shape
        /// gives 0 after the switch.
        /// </summary>
        public decimal Masahat
        {
            get
            {

                using (var j = new PacketParser.Entities.JaegerMonitor(methodName: nameof(Masahat)))
                {
                    try
                    {
                        switch (ShapeType)
                        {
                            case Shape.Triangle:
                                return (X * Y);
                            case Shape.Circle:
                                return (3.14159265358979m * X * X);
                            case Shape.RectangularSolid:
                                return (X * Y * Z);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Both totals recompute Mohit or Masahat on every read; e.g. Masahat 12 with Count 3 gives
        /// 36.
        /// </summary>
        public decimal TotalMasahat { get { return Masahat * Count; } }
        public decimal TotalMohit { get { return Mohit * Count; } }
        #endregion

        public AbadDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region methods

        /// <summary>
        /// Builds the text in three stages: the dimension part chosen by ShapeType, then the
        /// measures chosen by ShapeInformation, then the count. " - " is put before a part only
        /// when the text so far holds something other than whitespace.
        /// </summary>
        public string GetDescription()
        {
            using (var j = new PacketParser.Entities.JaegerMonitor(methodName: nameof(GetDescription)))
                try
                {
                    string ret = "";

                    switch (this.ShapeType)
                    {
                        case Shape.Triangle:
                            // Dimensions are written Y first, then X, with the raw decimal
                            // ToString, so trailing zeros of the stored scale stay.
                            ret = "ابعاد : " + Y.ToString().Replace(".", "/") + "×" + X.ToString().Replace(".", "/");
                            break;
                        case Shape.Circle:
                            ret = "شعاع : " + X.ToString().Replace(".", "/");
                            break;
                        case Shape.RectangularSolid:
                            ret = "ابعاد : " + Z.ToString().Replace(".", "/") + "×" + Y.ToString().Replace(".", "/") + "×" + X.ToString().Replace(".", "/");
                            break;
                    }

                    // Example: a Triangle with X=3, Y=4 and Area yields "ابعاد : 4×3 - مساحت 12 -
                    // تعداد " followed by the count.
                    if (ShapeInformation == ShapeInfo.Mohit)
                    {
                        ret += (ret.Trim() != "" ? " - " : "").ToString() + "محیط " + ((decimal)(double)Math.Round(Mohit, 3)).ToString().Replace(".", "/").Trim();
                    }
                    else if (ShapeInformation == ShapeInfo.Area)
                    {
                        ret += (ret.Trim() != "" ? " - " : "").ToString() + "مساحت " + ((decimal)(double)Math.Round(Masahat, 3)).ToString().Replace(".", "/").Trim();
                    }
                    else if (ShapeInformation == ShapeInfo.MohitAndArea)
                    {
                        ret += (ret.Trim() != "" ? " - " : "").ToString() + "محیط " + ((decimal)(double)Math.Round(Mohit, 3)).ToString().Replace(".", "/").Trim() + " مساحت " + ((decimal)(double)Math.Round(Masahat, 3)).ToString().Replace(".", "/").Trim();
                    }

                    // For RectangularSolid, Mohit or MohitAndArea appends the unrounded Masahat
                    // with the "سطح" label, and Area appends it with the "مساحت" label.
                    if (this.ShapeType == Shape.RectangularSolid)
                    {
                        if (ShapeInformation == ShapeInfo.Mohit || ShapeInformation == ShapeInfo.MohitAndArea)
                        {
                            ret += (ret.Trim() != "" ? " - " : "").ToString() + "سطح " + Masahat.ToString().Replace(".", "/").Trim();
                        }
                        else if (ShapeInformation == ShapeInfo.Area || ShapeInformation == ShapeInfo.MohitAndArea)
                        {
                            ret += (ret.Trim() != "" ? " - " : "").ToString() + "مساحت " + Masahat.ToString().Replace(".", "/").Trim();
                        }
                    }

                    // The count is always the last part, so a shape of no known kind with no
                    // measure choice returns only this part, with no leading separator.
                    ret += (ret.Trim() != "" ? " - " : "").ToString() + "تعداد " + Count.ToString().Replace(".", "/").Trim();
                    return ret;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
        }
        #endregion
    }
}
