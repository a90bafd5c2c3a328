/*
 * Pairs a string key with a string value for one language.
 */
namespace PacketParser.Assistance.MultiLingual
{
    internal interface ILanguage
    {
        string KeyLang { get; set; }
        string ValueLang { get; set; }
    }
}
