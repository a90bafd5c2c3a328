/*
 * A single application setting, stored as a name and its string value.
 */
namespace PacketParser.Entities.Department
{
    public class BseSettings:IApplicationSetting
    {
        public string Name { get; set; }

        public string Val { get; set; }
    }
}
