/*
 * Answers whether database migration is allowed, as a plain bool.
 */
namespace PacketParser
{
    public interface IDbMigrator
    {
        bool IsMigrationAllowed();
    }
}
