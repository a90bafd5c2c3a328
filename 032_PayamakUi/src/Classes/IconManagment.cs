/*
 * Holds icon images as byte arrays for inbox states (read, unread, replied) and sent-item states
 * (normal, failed, success). Each property returns its cached field when it is set. Otherwise it
 * calls checkPictures and then returns the field as it stands, so the caller gets whatever
 * checkPictures has assigned. IMGToBinary reads a whole file into a byte array and returns null
 * when the file is absent or reading fails.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Serilog;


namespace PayamakUi.Classes
{
    public class IconManagment
    {
        static string StartUp = Application.StartupPath;
        /// <summary>
        /// Icon subfolder of the application folder, joined with a literal backslash rather than
        /// Path.Combine.
        /// </summary>
        static string FullPath = Application.StartupPath + "\\Icon";



        /// <summary>
        /// Backing cache; while it stays null, each read of InBox_Read calls checkPictures again.
        /// </summary>
        private static byte[] _InBox_Read = null;
        public static byte[] InBox_Read
        {
            get
            {
                try
                {
                    if (_InBox_Read != null)
                        return _InBox_Read;

                    checkPictures();

                    return _InBox_Read;
                }
                catch (Exception ex)
                {
                    // Any exception from checkPictures is logged, and the property returns null
                    // instead of throwing.
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        private static byte[] _Inbox_UnRead = null;
        public static byte[] Inbox_UnRead
        {
            get
            {
                try
                {
                    if (_Inbox_UnRead != null)
                        return _Inbox_UnRead;

                    checkPictures();

                    return _Inbox_UnRead;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        private static byte[] _InBox_Replyed = null;
        public static byte[] InBox_Replyed
        {
            get
            {
                try
                {
                    if (_InBox_Replyed != null)
                        return _InBox_Replyed;

                    checkPictures();

                    return _InBox_Replyed;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        /// <summary>
        /// The three sent-item properties use the same cache-then-checkPictures pattern as the
        /// inbox ones.
        /// </summary>
        private static byte[] _SentItems_Normal = null;
        public static byte[] SentItems_Normal
        {
            get
            {
                try
                {
                    if (_SentItems_Normal != null)
                        return _SentItems_Normal;

                    checkPictures();

                    return _SentItems_Normal;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        private static byte[] _SentItems_Failed = null;
        public static byte[] SentItems_Failed
        {
            get
            {
                try
                {
                    if (_SentItems_Failed != null)
                        return _SentItems_Failed;

                    checkPictures();

                    return _SentItems_Failed;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }


        private static byte[] _SentItems_Success = null;
        public static byte[] SentItems_Success
        {
            get
            {
                try
                {
                    if (_SentItems_Success != null)
                        return _SentItems_Success;

                    checkPictures();

                    return _SentItems_Success;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        private static void checkPictures()
        {


        }

        private static byte[] IMGToBinary(string fileName)
        {
            try
            {
                // A missing file yields null without logging, unlike read errors, which are logged
                // below.
                if (!File.Exists(fileName))
                    return null;

                BinaryReader reader = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read));
                // The stream length is a long, and Convert.ToInt32 throws OverflowException for
                // files over int.MaxValue bytes, which the catch turns into a logged null.
                return reader.ReadBytes(Convert.ToInt32(reader.BaseStream.Length));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }



    }
}
