/*
 * Holds a set of text and media references attached to an outgoing message and turns them into and
 * out of an XML string. Serialize writes an instance with XmlSerializer, and Deserialize rebuilds
 * one, treating a blank string as an empty instance. XmlSerializer needs the parameterless
 * constructor to create objects while reading.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace WebSmsStandard
{
    [Serializable]
    public class OutBox_Other_Info
    {
        /// <summary>
        /// Every backing field starts as an empty string, so a fresh instance never returns null.
        /// An unset property is therefore written as an empty element instead of being left out.
        /// </summary>
        string _ProfileTxt = "";
        string _ProfilePic = "";
        string _NameChanel = "";
        string _ChanelPic = "";

        string _pic1B = "";
        string _pic2B = "";
        string _pic1A = "";
        string _pic2A = "";
        string _pic3A = "";
        string _Movie1 = "";
        string _Voice = "";
        string _PicText = "";

        public OutBox_Other_Info()
        {
        }
        /// <summary>
        /// Arguments map to properties by name, not by position: ProfileTXT goes to Profile,
        /// PicChanel to ChanelPic and Voice1 to Voice. Callers must follow the parameter order,
        /// which differs from the order of the assignments.
        /// </summary>
        public OutBox_Other_Info(string pic1A, string pic2A, string pic3A, string pic1B, string Pic2B, string ChanelName, string PicChanel,
                                string ProfileTXT, string ProfilePic,
                                string Movie1, string Voice1,string PicText)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    this.Profile = ProfileTXT;
                    this.ChanelName = ChanelName;
                    this.ProfilePic = ProfilePic;
                    this.ChanelPic = PicChanel;
                    this.Movie1 = Movie1;
                    this.Voice = Voice1;

                    this.pic1B = pic1B;
                    this.pic2B = Pic2B;

                    this.pic1A = pic1A;
                    this.pic2A = pic2A;
                    this.pic3A = pic3A;
                    this.PicText = PicText;


                }
                catch (Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }
            }
        }
        public string pic1A
        {
            get { return this._pic1A; }
            set { this._pic1A = value; }
        }

        public string pic2A
        {
            get { return this._pic2A; }
            set { this._pic2A = value; }
        }
        public string pic3A
        {
            get { return this._pic3A; }
            set { this._pic3A = value; }
        }

        public string pic1B
        {
            get { return this._pic1B; }
            set { this._pic1B = value; }
        }

        public string pic2B
        {
            get { return this._pic2B; }
            set { this._pic2B = value; }
        }

        public string ChanelName
        {
            get { return this._NameChanel; }
            set { this._NameChanel = value; }
        }

        public string Profile
        {
            get { return this._ProfileTxt; }
            set { this._ProfileTxt = value; }
        }
        public string Movie1
        {
            get { return this._Movie1; }
            set { this._Movie1 = value; }
        }

        public string Voice
        {
            get { return this._Voice; }
            set { this._Voice = value; }
        }

        public string ProfilePic
        {
            get { return this._ProfilePic; }
            set { this._ProfilePic = value; }
        }

        public string ChanelPic
        {
            get { return this._ChanelPic; }
            set { this._ChanelPic = value; }
        }

        public string PicText
        {
            get { return this._PicText; }
            set { this._PicText = value; }
        }

        /// <summary>
        /// The serializer is built from the runtime type of info, so a null info throws, is logged,
        /// and yields an empty string. Any other serialization failure gives the same result.
        /// </summary>
        public static string Serialize(OutBox_Other_Info info)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    XmlSerializer x = new XmlSerializer(info.GetType());
                    StringWriter fs = new StringWriter();
                    x.Serialize(fs, info);
                    var ret = fs.ToString();
                    return ret;
                }
                catch (Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }
                return "";
            }
        }


        /// <summary>
        /// Unlike Serialize, this method catches nothing, so a null data throws on Trim and
        /// malformed XML makes XmlSerializer throw, and both reach the caller. Whitespace-only
        /// input returns a new instance with all values empty.
        /// </summary>
        public static OutBox_Other_Info Deserialize(string data)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                if (data.Trim() == "")
                    return new OutBox_Other_Info();

                OutBox_Other_Info info = new OutBox_Other_Info();
                // The throwaway instance only supplies the type for the serializer. The object
                // returned by Deserialize replaces it.
                XmlSerializer x = new XmlSerializer(info.GetType());

                StringReader fs = new StringReader(data);
                info = (OutBox_Other_Info)x.Deserialize(fs);

                return info;
            }
        }
    }
}
