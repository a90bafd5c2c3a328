/*
 * Data holder for sleep time, connection id and optional URL.
 */
namespace ClientHub
{
    public class SleepEventArgs
    {
        public int SleepTime { get; set; }
        public string ConnectionId { get; set; }
        public string? Url { get; set; }
    }
}
