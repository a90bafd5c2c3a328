namespace PacketParser.Access
{
    /// <summary>
    /// This type has no switches, so an instance carries no permissions of its own.
    /// </summary>
    public class CrmAccess
    {
      
    }
}
