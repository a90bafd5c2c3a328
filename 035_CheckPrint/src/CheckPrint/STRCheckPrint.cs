/*
 * Holds one check template's ID, name, RPT string and image bytes. Name is trimmed and passed
 * through PacketParser.Text.FixString when read, and IMG decodes Pic.
 */
using System;
using System.Drawing;
using System.IO;
using PacketParser;

namespace CheckPrint;
public class STRCheckPrint
{
    public int Id;

    private string _Name;
    public string Name
    {
        get
        {
            return PacketParser.Text.FixString(_Name.Trim());
        }

        set
        {
            _Name = value;
        }
    }


    public string RPT;

    public byte[] Pic;

    public Image IMG
    {
        get
        {
            return Image.FromStream(new MemoryStream(Pic));
        }
    }
}
