// Stand-in for the Stimulsoft report engine's dictionary (Stimulsoft.Report.Dictionary): the variables,
// database connections and registered data of one report.
using System.Collections.Generic;

namespace Stimulsoft.Report.Dictionary
{
    public class StiDictionary
    {
        internal StiDictionary()
        {
        }

        public StiVariablesCollection Variables { get; } = new StiVariablesCollection();

        public StiDatabaseCollection Databases { get; } = new StiDatabaseCollection();

        /// <summary>Data registered with RegData, by name.</summary>
        public Dictionary<string, object> DataStore { get; } = new Dictionary<string, object>();

        /// <summary>Objects registered with RegBusinessObject, by name.</summary>
        public Dictionary<string, object> BusinessObjects { get; } = new Dictionary<string, object>();

        /// <summary>Nothing to rebuild: the registered data is read as it is when shown.</summary>
        public void Synchronize()
        {
        }
    }

    /// <summary>A named value that a report reads.</summary>
    public class StiVariable
    {
        public StiVariable(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class StiVariablesCollection : List<StiVariable>
    {
        /// <summary>Adds a variable; an earlier one of the same name stays (a report reads the last).</summary>
        public void Add(string name, object value)
        {
            Add(new StiVariable(name, value));
        }
    }

    /// <summary>A database connection that a report's queries use.</summary>
    public abstract class StiDatabase
    {
        protected StiDatabase(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    public class StiSqlDatabase : StiDatabase
    {
        public StiSqlDatabase(string name, string connectionString) : base(name)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }
    }

    public class StiDatabaseCollection : List<StiDatabase>
    {
    }

    /// <summary>Engine-wide options that the callers set.</summary>
    public static class StiOptions
    {
        public static class Dictionary
        {
            /// <summary>Milliseconds that a request for user input may wait.</summary>
            public static int RequestFromUserTimeout { get; set; } = 30000;
        }
    }
}
