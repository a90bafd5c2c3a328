/*
 * Holds process-wide UI and connection settings as static members. It hands a connection string to
 * Initialize.Init, caches the database name parsed from a context's connection string, and builds
 * the application font lazily from stored values, writing the font back when it is set. The colour
 * properties return fixed values and ignore assignment. All state is static, so every caller
 * shares one cached font and one cached database name.
 */
using System;
using System.Data.SqlClient;
using static FormCustom.ManagementPassword.CLSRegistry;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using Serilog;
using static PacketParser.Extensions;
using FileManagement;

namespace AccountingDal.Settings.ApllicationSettings
{
    public class APPSettings
    {
        public static int SqlcnDef = 1;
        /// <summary>
        /// _conn and _db form a one-entry cache: _db is reused only while the context still yields
        /// the same connection string that _conn holds.
        /// </summary>
        private static string _conn = "";
        private static string _db = "";

        public static void SetSQLConnectionString(string contextGuid, ENSource source, string val)
        { 
            try
            {


                // The builder parses val, so a string it cannot parse throws here. In that case
                // Init is skipped and the exception is only logged.
                var t=new SqlConnectionStringBuilder(val){
                    MultipleActiveResultSets=true
                };
                Initialize.Init(contextGuid,source,val);
            }
            catch(Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        public static string GetDbName(string contextGuid) 
        {
            try
            {
                // Example: two calls for a context whose string contains Initial Catalog=Acc parse
                // the string once. If the context later returns a different string, that string is
                // parsed and _db is replaced.
                if (_conn == contextGuid.GetSqlConnectionString() && !string.IsNullOrEmpty(_db))
                {
                    return _db;
                }
                _conn = contextGuid.GetSqlConnectionString();
                var x = new SqlConnectionStringBuilder(_conn);
                _db = x.InitialCatalog;
                return _db;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                // Any failure, such as an unparsable string, yields an empty name instead of an
                // exception.
                return "";
            }
        }
        private static System.Drawing.Font _font = null;
        public static System.Drawing.Font Font {
            get
            {
                try
                {
                    // The font is built only once. If building throws, _font stays null and the
                    // next get tries again.
                    if (_font == null)
                    {
                        string fonstName = Read("FontName");
                        string fontSixe = Read("FontSize");
                        string FontItalic = Read("FontItalic");
                        string FontBold = Read("FontBold");

                        // With no stored name, every stored value is replaced, so the default font
                        // is B Titr, 11.25 points, bold.
                        if (fonstName == null || fonstName.Trim() == "")
                        {
                            fonstName = "B Titr";
                            fontSixe = "11.25";
                            FontItalic = "False";

                            FontBold = "True";
                        }

                        // Bold is checked first, so when both flags are True the font is bold
                        // only, never bold and italic.
                        if (FontBold.Trim() != "" && bool.Parse(FontBold))
                        {
                            _font = new System.Drawing.Font(new System.Drawing.FontFamily(fonstName), Utilities.ParseTofloat(fontSixe), System.Drawing.FontStyle.Bold);
                        }
                        else if (FontItalic.Trim() != "" && bool.Parse(FontItalic))
                        {
                            _font = new System.Drawing.Font(new System.Drawing.FontFamily(fonstName), Utilities.ParseTofloat(fontSixe), System.Drawing.FontStyle.Italic);
                        }
                        else
                        {
                            _font = new System.Drawing.Font(new System.Drawing.FontFamily(fonstName), Utilities.ParseTofloat(fontSixe));
                        }



                    }
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                }

                return _font;
            }
            set
            {
                try
                {
                    // The four keys match the ones the getter reads, so the chosen font is rebuilt
                    // the same way later. Assigning null throws on _font.Name; this is logged and
                    // leaves _font null, so the next get reads the stored values again.
                    _font = value;
                    Write("FontName", _font.Name);
                    Write("FontSize", _font.Size.ToString());
                    Write("FontItalic", _font.Italic.ToString());
                    Write("FontBold", _font.Bold.ToString());
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                }
            }
        }




        /// <summary>
        /// The application font without bold or italic (the labels of the action buttons); it
        /// follows Font.
        /// </summary>
        public static System.Drawing.Font RegularFont
        {
            get
            {
                var font = Font;
                if (font == null) return null;
                // The regular font is rebuilt only when its name or size differ from Font. For
                // example, after Font changes from 11.25 to 12 points, the next get creates a new
                // regular font at 12.
                if (_regularFont == null || _regularFont.Name != font.Name || _regularFont.Size != font.Size)
                    _regularFont = new System.Drawing.Font(font.FontFamily, font.Size, System.Drawing.FontStyle.Regular);
                return _regularFont;
            }
        }
        private static System.Drawing.Font _regularFont;

        /// <summary>
        /// These getters return constants, and the empty setters discard whatever is assigned.
        /// </summary>
        public static System.Drawing.Color TXTBackColorFocused
        {
            get
            {
                return System.Drawing.Color.Yellow;
            }
            set
            {
            }
        }

        public static System.Drawing.Color TXTBackColorFocusedV6
        {
            get { return System.Drawing.Color.FromArgb(210, 221, 251); }
            
        }

        public static System.Drawing.Color TXTColorLosetFocuse
        {
            get
            {
                return System.Drawing.Color.White;
            }
            set
            {
            }
        }

        public static System.Drawing.Color LableFocusedForeColor
        {
            get
            {
                return System.Drawing.Color.Red;
            }
            set
            {
            }
        }

        public static System.Drawing.Color LableUnFocusedForeColor
        {
            get
            {
                return System.Drawing.Color.DimGray;
            }

            set
            {
            }
        }

    }
}
