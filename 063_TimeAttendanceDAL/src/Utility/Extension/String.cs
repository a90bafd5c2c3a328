using System;

namespace TimeAttendanceDAL.Utility.Extension
{
    /// <summary>
    /// Extension class named String; inside this namespace the name hides System.String, so code
    /// here must write string or System.String explicitly.
    /// </summary>
    public static class String
    {
        /// <summary> پر کردن طول رشته مورد نظر با کاراکتر انتخابی  </summary>
        ///  <param name="s"> استفاده از رشته </param>
        ///  <param name="length"> تا طول چند تا پر شود </param>
        ///  <param name="fitter"> کاراکتری که برای پر کردن استفاده می شود  </param>
        ///  <param name="direction">  R= پر شدن از ابتدا، L= پر شدن از انتها، C= پر شدن از دو طرف </param>
        public static string Fit( this string s , int length , char fitter , char direction )
        {
            // Null yields an empty string, not a padded one, so a null field never reaches the
            // requested length.
            if (s == null)
                return "";

            switch (direction) 
            { 
                // R pads on the left, keeping the text right-aligned. Strings already at or past
                // length are returned unchanged, never truncated.
                case 'R' : 
                case 'r' : 
                        while ( s.Length < length ) 
                        {
                            s = fitter + s;
                        }

                    break;
                case 'L':
                case 'l': 
                        while (s.Length < length) 
                        {
                            s = s + fitter;
                        }
                    break;
                case 'C':
                case 'c': 
                        // Centre padding adds on the right first, so an odd gap puts the extra
                        // char on the right: "ab" to 5 with '*' gives "*ab**".
                        while (s.Length < length) 
                        {
                            s = s + fitter;
                            if (s.Length < length)
                                s = fitter + s;
                        }
                    break;
        }
            return s;
        }
    }
}
