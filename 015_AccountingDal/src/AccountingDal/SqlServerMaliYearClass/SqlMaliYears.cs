/*
 * Describes one fiscal year held in a SQL Server database and checks it. The connection string
 * falls back to the global server connection string when none has been set, and the server and
 * database names are parsed from it. CheckValidationAsync first opens the database through
 * CheckConnectionStringAsync. Only if that succeeds does it run one existence check per requested
 * entity, all at the same time. Each check confirms the table exists, then counts rows with the
 * given Guid. Errors are collected in a ReturnedSaveFuncInfo rather than thrown. The static
 * CurrentMaliYear holds one shared instance for other code to read.
 */
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace AccountingDal.SqlServerMaliYearClass
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType()]
    public class SqlMaliYears
    {
        /// <summary>
        /// The single store behind both CN and ConnectionString, so setting either one changes
        /// both.
        /// </summary>
        private string _connecitonString;

        public static SqlMaliYears CurrentMaliYear { get; set; }
        public Guid Guid { get; set; }
       
        public string MaliYearNameForDisplay
        {
            get
            {
                try
                {
                    // A MaliYear of zero or less leaves the number out. With MaliYearName "Main",
                    // MaliYear 0 and display "X" this gives "Main (X)". With MaliYear 1402 it
                    // gives "Main - 1402 (X)". Any exception yields "".
                    if (MaliYear <= 0)
                        return MaliYearName + " (" + TypeApp.GetDisplay() + ")";
                    return MaliYearName + " - " + MaliYear + " (" + TypeApp.GetDisplay() + ")";

                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    return "";
                }
            } 
        }
       public string DateSh => CreateTime.MiladiToShamsi();
        
        
        public string DataBasePath { get; set; }
        [Obsolete("use ConnectionString")]
        public string CN
        {
            get
            {
                if (string.IsNullOrEmpty(_connecitonString))
                {
                    // On the first read with nothing stored, the global value is copied and
                    // cached. Changes to the global setting after that are not picked up.
                    _connecitonString = JallaLio.AssistanceClasses.Settings.ServerConnectionsString;
                }
                // The fix is applied on every read, and the stored string is left as it was.
                return _connecitonString.FixSqlServerConnectionString();
            }
            set
            {
                // Null or empty values are ignored, so the setter cannot clear the string back to
                // the global fallback.
                if (!string.IsNullOrEmpty(value))
                {
                    _connecitonString = value;
                }
            } 
        }
        public string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_connecitonString))
                {
                    _connecitonString = JallaLio.AssistanceClasses.Settings.ServerConnectionsString;
                }
                // The same lazy fallback and fix-up as CN. Every SQL access in this class goes
                // through this property.
                return _connecitonString.FixSqlServerConnectionString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _connecitonString = value;
                }
            }
        }

       
       
        public ENSource TypeApp { get; set; }

        /// <summary>
        /// The active fiscal years of the company that holds this one (this one alone when no
        /// company lists it), by Guid in year order: the main window's year switcher.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public Dictionary<Guid, SqlMaliYears> Years =>
            (SqlCompany.GetAll()?.FirstOrDefault(c => c?.MaliYears?.Any(y => y?.Guid == Guid) == true)?.MaliYears
             ?? new List<SqlMaliYears> { this })
            .Where(y => y != null && (y.ST || y.Guid == Guid)).OrderBy(y => y.MaliYear)
            .GroupBy(y => y.Guid).ToDictionary(g => g.Key, g => g.First());
        
        public string TypeAppForDisplay => TypeApp.GetDisplay();
      

        public string ServerName
        {
            get
            {
                // The builder parses the string again on each access. It throws if the string is
                // malformed.
                var csb = new SqlConnectionStringBuilder(ConnectionString);
                return (csb.DataSource);
            }
        }

        public string DBName
        {
            get
            {
                var csb = new SqlConnectionStringBuilder(ConnectionString);
                return (csb.InitialCatalog);
            }
        }
        [JsonIgnore]
        [XmlIgnore]
        public DateTime? StartDateSanad { get; set; }
        [JsonIgnore]
        [XmlIgnore]
        public DateTime? EndDateSanad { get; set; }
        /// <summary>
        /// Null until CheckConnectionStringAsync has run. After that it holds the result of the
        /// last attempt.
        /// </summary>
        public bool? DatabaseIsAccessible { get;private set; }

        public int MaliYear { get; set; }
        // The year's place in its company's list, its period policy, the global settings read with it and
        // the file of its last backup (SqlCompany, SqlMaliYearMapper and the fiscal-year forms use them).
        public short Ordinal { get; set; }
        public MaliYearPolicy Policy { get; set; }
        public PacketParser.Settings.Accounting.AccGlobalSettings GlobalSetting { get; set; }
        public string BackUpFullName { get; set; } = "";
        /// <summary>
        /// The returned result carries the connection error, or else the merged results of all
        /// entity checks.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync( List<Tuple<EntityPart, Guid>> validationList)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await CheckConnectionStringAsync());
                // If the database cannot be opened, the entity checks are skipped.
                if (ret.HasError)
                    return ret;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                // A null or empty list returns only the connection result.
                if (validationList?.Any()!=true)
                    return ret;
                foreach (var item in validationList)
                {
                    // Null items are skipped. EntityPart values other than these four add no
                    // check.
                    if(item==null)continue;
                    switch (item.Item1)
                    {
                        case EntityPart.Product:
                            tasks.Add(CheckProductAsync(item.Item2));
                            break;
                        case EntityPart.Depot:
                            tasks.Add(CheckDepotAsync(item.Item2));
                            break;
                        case EntityPart.Tafsil:
                            tasks.Add(CheckTafsilAsync(item.Item2));
                            break;
                        case EntityPart.Moein:
                             tasks.Add(CheckMoeinAsync(item.Item2));
                            break;
                           
                    }
                                                    
                }
                // The checks run at the same time, and each opens its own connection. One failing
                // check does not stop the others, because each catches its own exceptions.
                var res=await Task.WhenAll(tasks);
                ret.AddReturnedValue(res);
                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);                
            }

            return ret;
        }
        /// <summary>
        /// First it asks SqlServerTableInformation whether Acc_Tafsil exists. If it does not, the
        /// result holds a missing-table error naming this year and no query runs. If it does, it
        /// counts rows with this Guid, and a count of zero adds a not-found error naming the key
        /// and the year.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckTafsilAsync(Guid tafsilGuid)
        {
             var res = new ReturnedSaveFuncInfo();
            try
            { var table = await  SqlServerTableInformation.GetAllAsync(ConnectionString,"Acc_Tafsil");
                if (table?.Any()!=true)
                {
                 res.AddError("جدول تفصیلی در سال مالی "+MaliYearName+" یافت نشد");
                 return res;   
                }
                using (var cn = new SqlConnection (ConnectionString) )
                {
                    using(var cmd=new SqlCommand ("select ISNULL(COUNT(Guid),0) from Acc_Tafsil where [Guid]=@guid" ,cn))
                    {
                        cmd.Parameters.AddWithValue("@guid", tafsilGuid);
                        await cn.OpenAsync();
                        // COUNT always returns an int, so the cast holds. ISNULL makes no
                        // difference to the value.
                        var ind=(int)await cmd.ExecuteScalarAsync();
                        cn.Close();
                        if(ind<=0){
                            res.AddError($"حساب تفصیلی با کلید {tafsilGuid} در سال مالی {MaliYearName} یافت نشد");
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }
            return res;
        }
         /// <summary>
         /// The same two-step check as CheckTafsilAsync, against Acc_Moein.
         /// </summary>
         private async Task<ReturnedSaveFuncInfo> CheckMoeinAsync(Guid guid)
        {
             var res = new ReturnedSaveFuncInfo();
            try
            { var table = await  SqlServerTableInformation.GetAllAsync(ConnectionString,"Acc_Moein");
                if (table?.Any()!=true)
                {
                 res.AddError("جدول معین در سال مالی "+MaliYearName+" یافت نشد");
                 return res;   
                }
                using (var cn = new SqlConnection (ConnectionString) )
                {
                    using(var cmd=new SqlCommand ("select ISNULL(COUNT(Guid),0) from Acc_Moein where [Guid]=@guid" ,cn))
                    {
                        cmd.Parameters.AddWithValue("@guid", guid);
                        await cn.OpenAsync();
                        var ind=(int)await cmd.ExecuteScalarAsync();
                        cn.Close();
                        if(ind<=0){
                            res.AddError($"حساب معین با کلید {guid} در سال مالی {MaliYearName} یافت نشد");
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// The same two-step check as CheckTafsilAsync, against Acc_Product.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckProductAsync(Guid guid)
        {
             var res = new ReturnedSaveFuncInfo();
            try
            { var table = await  SqlServerTableInformation.GetAllAsync(ConnectionString,"Acc_Product");
                if (table?.Any()!=true)
                {
                 res.AddError("جدول کالاها در سال مالی "+MaliYearName+" یافت نشد");
                 return res;   
                }
                using (var cn = new SqlConnection (ConnectionString) )
                {
                    using(var cmd=new SqlCommand ("select ISNULL(COUNT(Guid),0) from Acc_Product where [Guid]=@guid" ,cn))
                    {
                        cmd.Parameters.AddWithValue("@guid", guid);
                        await cn.OpenAsync();
                        var ind=(int)await cmd.ExecuteScalarAsync();
                        cn.Close();
                        if(ind<=0){
                            res.AddError($"کالایی با کلید {guid} در سال مالی {MaliYearName} یافت نشد");
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// The same two-step check as CheckTafsilAsync, against Acc_Depot.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckDepotAsync(Guid guid)
        {
             var res = new ReturnedSaveFuncInfo();
            try
            { var table = await  SqlServerTableInformation.GetAllAsync(ConnectionString,"Acc_Depot");
                if (table?.Any()!=true)
                {
                 res.AddError("جدول انبارها در سال مالی "+MaliYearName+" یافت نشد");
                 return res;   
                }
                using (var cn = new SqlConnection (ConnectionString) )
                {
                    using(var cmd=new SqlCommand ("select ISNULL(COUNT(Guid),0) from Acc_Depot where [Guid]=@guid" ,cn))
                    {
                        cmd.Parameters.AddWithValue("@guid", guid);
                        await cn.OpenAsync();
                        var ind=(int)await cmd.ExecuteScalarAsync();
                        cn.Close();
                        if(ind<=0){
                            res.AddError($"انبار با کلید {guid} در سال مالی {MaliYearName} یافت نشد");
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }
            return res;
        }
     
        /// <summary>
        /// Only tests that a connection opens, then closes it at once. On failure the exception
        /// goes into the result and DatabaseIsAccessible becomes false.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckConnectionStringAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(this.ConnectionString))
                {
                    await cn.OpenAsync();
                    cn.Close();
                    DatabaseIsAccessible=true;
                }
            }
            catch (Exception EX)
            {
                DatabaseIsAccessible= false;
                Log.Error(EX,"");
                ret.AddReturnedValue(EX);
            }
            return ret;
        }

        /// <summary>
        /// Used in the display name and in every error message from the entity checks.
        /// </summary>
        public string MaliYearName { get; set; } = "";

        public string UserName { get; set; } = "";

        public string PassWord { get; set; } = "";

        /// <summary>
        /// Set to the time the object is built unless assigned later. DateSh shows it as a Shamsi
        /// date.
        /// </summary>
        public DateTime CreateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Years keeps a year only when ST is true or the year is this one. DefaultValue is
        /// metadata only; the initializer is what sets true.
        /// </summary>
        [DefaultValue(true)] 
        public bool ST { get; set; } = true;
    }



}
