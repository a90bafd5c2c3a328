/*
 * Finds the local image sources in an HTML string, uploads each one to the server and rewrites the
 * HTML to point at the uploaded copies. images() scans the markup and returns the candidate
 * sources. UploadImagesAsync() turns each source into a disk path, reads the file, sends it
 * through FileCLient.CreateAsync and substitutes the returned location into the HTML. If no
 * candidate exists or no file is found, the HTML comes back unchanged. Either method returns null
 * when an exception occurs.
 */
using PacketParser;
using PacketParser.EventArgs.WebApi;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.DepartmentApiModel;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.SiteManagement.Classess
{
    public class CLSImage
    {
        public static List<string> images(string html)
        {
            // iLine records the last step reached, so the catch block can log where the failure
            // happened.
            int iLine = 0;
            try
            {
                MatchCollection matches = Regex.Matches(html, "<IMG(.*?) src=\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
                iLine = 1;
                List<string> lst = new List<string>();
                iLine = 2;
                foreach (Match match in matches)
                {
                    iLine = 3;
                    if ((match.Groups.Count == 3 && match.Groups[2].Value.Contains("\\")) || match.Groups[2].Value.Contains("file://"))
                    {
                        iLine = 4;
                        lst.Add(match.Groups[2].Value);
                        iLine = 5;
                    }
                    iLine = 6;
                }

                iLine = 7;
                return lst;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", iLine), "images");
                return null;
            }




        }
        public static async Task<string> UploadImagesAsync(short depId,string html,string user, string Pass, ENSource enSource, long androidIme) // This method uploads images from LocalHost to Webserver and then changes its location
        {
            try
            {
                List<string> imgs = images(html);
                if (imgs != null && imgs.Count > 0)
                {
                    foreach (string item in imgs)
                    {
                        string localImg = item.Replace("file://", "");
                        if (Regex.IsMatch(localImg, "^/[A-Za-z]:"))
                            localImg = localImg.Substring(1);
                        // Sources whose file is missing are skipped and stay in the HTML as they
                        // were.
                        if (File.Exists(localImg))
                        {
                            string name = new FileInfo(localImg).Name;
                            byte[] content = File.ReadAllBytes(localImg);
                            WebApiBaseEventArgs<FileManagement_Parts> eventArgs = new WebApiBaseEventArgs<PacketParser.Entities.FileManagement_Parts>(FileManagement_Parts.Uploader_SiteManagement_Contacts,user,Pass,enSource,androidIme);
                            string webImage = (await FileCLient.CreateAsync(depId, eventArgs, name, content,localImg,true)).value.Data;
                            // Replace swaps every occurrence of the original source text, so the
                            // same image repeated in the markup is uploaded once per match but
                            // rewritten everywhere.
                            html = html.Replace(item, webImage);
                        }
                    }
                }
                return html;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
