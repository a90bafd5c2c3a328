/*
 * Supplies the two SQL Server connection strings used by the data classes; LocalConnection can be
 * reassigned at run time, while ConnectionStringActivation is read-only and returns the same
 * literal on every read.
 */
namespace PacketParser.Activation
{
    public static class ConnectionString
    {
        public static string LocalConnection { get; set; } = @"Data Source=203.0.113.10;Initial Catalog=ExampleDb;User Id=app_user;Password=<password>;Pooling=true;Connection Timeout=60000;TrustServerCertificate=True;MultipleActiveResultSets=True";

        public static string ConnectionStringActivation => @"Data Source=203.0.113.10;Initial Catalog=ExampleDb;User Id=app_user;Password=<password>;Pooling=true;Connection Timeout=30000;TrustServerCertificate=True;MultipleActiveResultSets=True";
    }
}
