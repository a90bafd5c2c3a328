/*
 * Serves icon images as byte arrays through static properties that cache their result in static
 * fields. Each getter returns its field when it is already set. Otherwise it calls checkPictures
 * and returns the field as it then stands, which is null if nothing has filled it; any exception
 * is logged and null is returned. IMGToBinary reads a whole file into a byte array and returns
 * null when the file does not exist or cannot be read. StartUp and FullPath are computed once from
 * the startup folder when the type is initialized.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PayamakSettings;

namespace PayamakUi.Classes
{
    public class IconManagment
    {
        /// <summary>
        /// Cache slots for the six icons; null means not yet loaded, so every getter call retries
        /// checkPictures until its slot is set.
        /// </summary>
        static byte[] _InBox_Read = null;
        static byte[] _Inbox_UnRead = null;
        static byte[] _InBox_Replyed = null;
        static byte[] _SentItems_Normal = null;
        static byte[] _SentItems_Failed = null;
        static byte[] _SentItems_Success = null;
        static string StartUp = Application.StartupPath;
        /// <summary>
        /// The Icon subfolder under the startup folder, joined with a literal backslash rather than
        /// Path.Combine.
        /// </summary>
        static string FullPath = Application.StartupPath + @"\Icon";

        public static byte[] InBox_Read
        {
            get
            {
                try
                {
                    // Fast path: a slot that is already filled is returned without calling
                    // checkPictures.
                    if (_InBox_Read != null) return _InBox_Read;
                    checkPictures();
                    return _InBox_Read;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        public static byte[] Inbox_UnRead
        {
            get
            {
                try
                {
                    if (_Inbox_UnRead != null) return _Inbox_UnRead;
                    checkPictures();
                    return _Inbox_UnRead;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        public static byte[] InBox_Replyed
        {
            get
            {
                try
                {
                    if (_InBox_Replyed != null) return _InBox_Replyed;
                    checkPictures();
                    return _InBox_Replyed;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        public static byte[] SentItems_Normal
        {
            get
            {
                try
                {
                    if (_SentItems_Normal != null) return _SentItems_Normal;
                    checkPictures();
                    return _SentItems_Normal;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        public static byte[] SentItems_Failed
        {
            get
            {
                try
                {
                    if (_SentItems_Failed != null) return _SentItems_Failed;
                    checkPictures();
                    return _SentItems_Failed;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        public static byte[] SentItems_Success
        {
            get
            {
                try
                {
                    if (_SentItems_Success != null) return _SentItems_Success;
                    checkPictures();
                    return _SentItems_Success;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return null;
                }
            }
        }

        static void checkPictures()
        {
        }

        private static byte[] IMGToBinary(string fileName)
        {
            try
            {
                // A missing file yields null rather than an exception.
                if (System.IO.File.Exists(fileName) == false) return null;
                System.IO.BinaryReader binReader99 = new System.IO.BinaryReader(new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read));
                // Reads the stream's full length in one call. Convert.ToInt32 throws for a file
                // longer than Int32.MaxValue bytes, and the catch turns that into a logged null.
                return binReader99.ReadBytes(Convert.ToInt32(binReader99.BaseStream.Length));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return null;
            }
        }
    }
}
