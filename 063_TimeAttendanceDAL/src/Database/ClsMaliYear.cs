using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace TimeAttendanceDAL.Database
{
    /// <summary>
    /// A fiscal year of the time-attendance program: a row of DsSetting.xml beside the program, whose database lies on
    /// the SQL Server of JallaLio's Settings.ServerConnectionsString (set in FormCustom's FRMSetSqlEngine).
    /// </summary>
    public class ClsMaliYear
    {
        public static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DsSetting.xml");

        /// <summary>The years as saved, read afresh on each call (empty when none was saved).</summary>
        public static DsSetting DS
        {
            get
            {
                var ds = new DsSetting();
                if (File.Exists(FilePath))
                    ds.ReadXml(FilePath, XmlReadMode.IgnoreSchema);
                return ds;
            }
        }

        public int Id { get; private set; }
        public string Title { get; set; } = "";
        public string DbName { get; set; } = "";

        public string ServerName => new SqlConnectionStringBuilder(JallaLio.AssistanceClasses.Settings.ServerConnectionsString).DataSource;

        /// <summary>The server's connection string with the year's database.</summary>
        public string Connection =>
            new SqlConnectionStringBuilder(JallaLio.AssistanceClasses.Settings.ServerConnectionsString) { InitialCatalog = DbName }.ConnectionString;

        /// <summary>A new year, not saved yet.</summary>
        public ClsMaliYear()
        {
        }

        /// <summary>The saved year of this number; an unknown number gives an empty year.</summary>
        public ClsMaliYear(int id)
        {
            var row = DS.MaliYear.Rows.Find(id);
            if (row == null) return;
            Id = id;
            Title = row["Name"].ToString();
            DbName = row["DbName"].ToString();
        }

        /// <summary>Adds the year, or writes its title and database over the saved row.</summary>
        public void Save()
        {
            var ds = DS;
            var row = Id == 0 ? null : ds.MaliYear.Rows.Find(Id);
            if (row == null)
            {
                row = ds.MaliYear.NewRow();
                ds.MaliYear.Rows.Add(row);
                Id = (int)row["Id"];
            }
            row["Name"] = Title;
            row["DbName"] = DbName;
            ds.WriteXml(FilePath);
        }

        /// <summary>Takes the year off the list; its database stays on the server.</summary>
        public void Delete()
        {
            var ds = DS;
            ds.MaliYear.Rows.Find(Id)?.Delete();
            ds.WriteXml(FilePath);
        }
    }
}
