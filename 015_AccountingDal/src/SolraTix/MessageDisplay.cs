/*
 * Static holder for a message display, null until assigned.
 */
namespace SolraTix
{
    public class MessageDisplay
    {

        public static IMessageDisplay MessageDisplayInstance { get; set; }
    }
}
