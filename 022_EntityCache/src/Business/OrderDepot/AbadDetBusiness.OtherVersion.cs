/*
 * Models one detail line of a shape-based order: a shape kind, the dimensions X, Y and Z, a count,
 * and a choice of which measures to show. Mohit and Masahat pick a formula by ShapeType, and
 * TotalMohit and TotalMasahat multiply those by Count. GetDescription builds a Persian text line
 * from the same values. Every computed member runs inside a JaegerMonitor scope and logs any
 * exception before rethrowing it.
 */
using PacketParser.Entities;
using Serilog;
using System;

namespace EntityCache.Business.OrderDepot
{
    public class AbadDetBusiness : PacketParser.Entities.Interfaces.IAbadDet
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public decimal X { get; set; }
        /// <summary>
        /// Rounds to 3 decimals and round-trips through double, which drops trailing zeros, then
        /// swaps the dot for "/"; e.g. 1.23456 becomes "1/235" when the current culture writes a
        /// dot.
        /// </summary>
        public string XForDisplay => ((decimal)(double)Math.Round(X, 3)).ToString().Replace(".", "/");
        public decimal Y { get; set; }
        public string YForDisplay => ((decimal)(double)Math.Round(Y, 3)).ToString().Replace(".", "/");
        public decimal Z { get; set; }
        public string ZForDisplay => ((decimal)(double)Math.Round(Z, 3)).ToString().Replace(".", "/");
        public decimal Count { get; set; }
        public string CountForDisplay => ((decimal)(double)Math.Round(Count, 3)).ToString().Replace(".", "/");
        public Shape ShapeType { get; set; }
        public ShapeInfo ShapeInformation { get; set; }
        [Obsolete]
        public int DetailID { get; set; }

        /// <summary>
        /// Set only by the constructor here; it carries the context identifier that the rest of the
        /// business layer keys its caches on.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Circle gives 2*(X+Y), Triangle gives 2*π*X with π cast from double to decimal, Cube sums
        /// the six faces. Any other ShapeType gives 0; e.g. a Cube with X=1, Y=2 and Z=3 gives
        /// 4+6+12=22.
        /// </summary>
        public decimal Mohit
        {
            get
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        switch (ShapeType)
                        {
                            case Shape.Circle:
                                return 2 * (X + Y);
                            case Shape.Triangle:
                                return 2 * ((decimal)Math.PI * X);
                            case Shape.Cube:
                                return X * Y * 2 + X * Z * 2 + Y * Z * 2;
                        }

                        return 0;
                    }
                    catch (Exception e)
                    {
                        // The error is logged with an empty message and rethrown unchanged, so
                        // callers still see the original exception.
                        Log.Error(e, "");
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Circle gives X*Y, Triangle gives π*X*X, Cube gives X*Y*Z, and other shapes give 0; e.g.
        /// a Circle with X=3 and Y=4 gives 12.
        /// </summary>
        public decimal Masahat
        {
            get
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        switch (ShapeType)
                        {
                            case Shape.Circle:
                                return X * Y;
                            case Shape.Triangle:
                                return (decimal)Math.PI * X * X;
                            case Shape.Cube:
                                return (X * Y * Z);
                        }

                        return 0;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        throw;
                    }
                }
            }
        }



        /// <summary>
        /// Each read recomputes the base value, so every access opens a new monitor scope; e.g.
        /// Masahat 12 with Count 2 gives 24.
        /// </summary>
        public decimal TotalMasahat => Masahat * Count;
        public decimal TotalMohit => Mohit * Count;


        public AbadDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;

        }

        /// <summary>
        /// Joins the dimension text, the measures chosen by ShapeInformation, any extra Cube text
        /// and finally the count, separated by " - ". The separator is added only once the text so
        /// far holds something other than whitespace.
        /// </summary>
        public string GetDescription()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var sh = "";
                    switch (ShapeType)
                    {
                        case Shape.Circle:
                            // Y is written before X; e.g. X=3 and Y=4 gives "ابعاد : 4/0×3" only
                            // if the values carry that scale, because here the raw decimal
                            // ToString keeps trailing zeros.
                            sh = $@"ابعاد : {Y.ToString().Replace(".", "/")}×{X.ToString().Replace(".", "/")}";
                            break;
                        case Shape.Triangle:

                            sh = $@"شعاع : {X.ToString().Replace(".", "/")}";
                            break;
                        case Shape.Cube:
                            sh = $@"ابعاد : {Z.ToString().Replace(".", "/")}×{Y.ToString().Replace(".", "/")}×{X.ToString().Replace(".", "/")}";
                            break;
                    }

                    if (ShapeInformation == ShapeInfo.OnOnlyMohit)
                    {
                        // The measures are rounded to 3 places and go through the same double
                        // round trip as the display properties.
                        sh += $@"{((sh.Trim() != "") ? " - " : "")}" + $@"محیط {((decimal)(double)Math.Round(Mohit, 3)).ToString().Replace(".", "/").Trim()}";
                    }
                    else if (ShapeInformation == ShapeInfo.OnOnlyMasale)
                    {
                        sh += $@"{((sh.Trim() != "") ? " - " : "")}" + $@"مساحت {((decimal)(double)Math.Round(Masahat, 3)).ToString().Replace(".", "/").Trim()}";
                    }
                    else if (ShapeInformation == ShapeInfo.All)
                    {
                        sh += $@"{((sh.Trim() != "") ? " - " : "")}" + $@"محیط {((decimal)(double)Math.Round(Mohit, 3)).ToString().Replace(".", "/").Trim()} مساحت {((decimal)(double)Math.Round(Masahat, 3)).ToString().Replace(".", "/").Trim()}";
                    }

                    // For a Cube, OnOnlyMohit or All appends Masahat with the "سطح" label, and
                    // OnOnlyMasale appends it with the "مساحت" label. The value is not rounded
                    // here, so it shows its full decimal scale.
                    if (ShapeType == Shape.Cube)
                    {
                        if (ShapeInformation == ShapeInfo.OnOnlyMohit ||
                            ShapeInformation == ShapeInfo.All)
                        {
                            sh += $@"{((sh.Trim() != "") ? " - " : "")}" + $@"سطح {Masahat.ToString().Replace(".", "/").Trim()}";
                        }
                        else if (ShapeInformation == ShapeInfo.OnOnlyMasale ||
                                 ShapeInformation == ShapeInfo.All)
                        {
                            sh += $@"{((sh.Trim() != "") ? " - " : "")}" + $@"مساحت {Masahat.ToString().Replace(".", "/").Trim()}";
                        }
                    }

                    // Always appended, so even a shape of no known kind with no ShapeInformation
                    // still returns the count part without a leading separator.
                    sh += $@"{((sh.Trim() != "") ? " - " : "")}" + $@"تعداد {Count.ToString().Replace(".", "/").Trim()}";


                    return sh;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

    }
}
