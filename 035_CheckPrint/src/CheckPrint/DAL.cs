/*
 * Stores check templates and a list of remembered DarVajh texts in a typed DataSet that is kept in
 * a file beside the executable. The DS getter loads the file on first use and ignores read errors,
 * which leaves an empty set. The setter writes the whole set back, so every change method ends by
 * assigning DS to save its change. Add, getInfo, Edit and Delete work on CheckTemplate rows by ID,
 * and AddDarVajhe and ResetDarVajhe maintain the DarVajhe table. Reset restores the file from an
 * embedded resource if it is missing, then reloads it.
 */
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System;

namespace CheckPrint;
public class DAL
{
    private static DSCheckPrint _ds;
    public static DSCheckPrint DS
    {
        get
        {
            if (_ds is null)
            {
                _ds = new DSCheckPrint();
                try
                {
                    _ds.ReadXml(Application.StartupPath + @"\CheckPrintV6.Data");
                }
                catch (Exception)
                {
                }
            }

            return _ds;
        }

        set
        {
            _ds = value;
            _ds.WriteXml(Application.StartupPath + @"\CheckPrintV6.Data");
        }
    }

    public static int Add(STRCheckPrint Str)
    {
        DS.CheckTemplate.Rows.Add();
        DSCheckPrint.CheckTemplateRow dr = DS.CheckTemplate[DS.CheckTemplate.Rows.Count - 1];
        dr.RPT = Str.RPT;
        dr.Name = Str.Name;
        dr.Pic = Str.Pic;
        // Assigning DS to itself runs the setter, which writes the file.
        DS = DS;
        return 0;
    }

    public static STRCheckPrint getInfo(int ID)
    {
        STRCheckPrint Str = new STRCheckPrint();
        var dv = new DataView();
        dv.Table = DS.CheckTemplate;
        // Exactly one matching row fills the result; zero or several matches return Id 0 after an
        // error message is shown.
        dv.RowFilter = "ID=" + ID;
        if (dv.Count == 1)
        {
            Str.Name = dv[0]["Name"].ToString();
            if (dv[0]["Pic"] is not null && dv[0]["Pic"] != DBNull.Value)
            {
                Str.Pic = (byte[])dv[0]["Pic"];
            }
            Str.RPT = dv[0]["RPT"].ToString();
            Str.Id = ID;
        }
        else
        {
            Str.Id = 0;
            MessageBox.Show("خطا، هیچ گزارش چاپ چکی با شماره مورد نظر یافت نشد");
        }

        return Str;
    }

    public static bool Edit(STRCheckPrint str)
    {
        DSCheckPrint T = DS;
        var loopTo = T.CheckTemplate.Rows.Count - 1;


        for (int i = 0; i <= loopTo; i++)
        {
            if (T.CheckTemplate[i].ID == str.Id)
            {
                T.CheckTemplate[i].Name = str.Name;
                T.CheckTemplate[i].RPT = str.RPT;
                T.CheckTemplate[i].Pic = str.Pic;
                DS = T;
                return true;
            }
        }

        return false;
    }

    public static bool Delete(int ID)
    {
        DSCheckPrint T = DS;
        var loopTo = T.CheckTemplate.Rows.Count - 1;


        for (int i = 0; i <= loopTo; i++)
        {
            if (T.CheckTemplate[i].ID == ID)
            {
                // Returns after the first match, so only one row with that ID is removed.
                T.CheckTemplate[i].Delete();
                DS = T;
                return true;
            }
        }

        return false;
    }

    public static byte[] IMGToBinary(string fileName)
    {
        if (!File.Exists(fileName))
        {
            // A missing file gives null instead of an exception.
            return null;
        }
        BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read));
        return br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
    }

    public static void AddDarVajhe(string DarVajhe)
    {
        // Both sides are trimmed before comparing, so " X" and "X" count as the same entry and no
        // second row is added.
        DarVajhe = DarVajhe.Trim();
        DSCheckPrint T = DS;

        var loopTo = T.DarVajhe.Rows.Count - 1;
        for (int i = 0; i <= loopTo; i++)
        {
            if (DarVajhe == T.DarVajhe[i].Name.Trim())
            {
                return;
            }
        }

        T.DarVajhe.Rows.Add();
        T.DarVajhe[T.DarVajhe.Rows.Count - 1].Name = DarVajhe;
        DS = T;
    }

    public static bool ResetDarVajhe()
    {
        DSCheckPrint T = DS;
        T.DarVajhe.Rows.Clear();
        DS = T;
        return false;
    }

    public void Reset()
    {
        if (!File.Exists(Application.StartupPath + @"\CheckPrintV6.Data"))
            File.WriteAllBytes(Application.StartupPath + @"\CheckPrintV6.Data", My.Resources.Resources.CheckPrint);

        _ds = new DSCheckPrint();
        _ds.Tables.Clear();
        // Replaces the cached set with a fresh instance read from the file, which drops any
        // unsaved in-memory changes.
        _ds.Dispose();
        _ds = new DSCheckPrint();
        _ds.ReadXml(Application.StartupPath + @"\CheckPrintV6.Data");
    }
}
