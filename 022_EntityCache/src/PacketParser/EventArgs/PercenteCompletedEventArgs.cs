using System.Threading;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Progress of a long run over a list (transfer to a new fiscal year, bulk saves): how many
    /// items there are, how many are done, the title of the current one, and the token of the run.
    /// </summary>
    public class PercenteCompletedEventArgs : System.EventArgs
    {
        public PercenteCompletedEventArgs() { }

        public PercenteCompletedEventArgs(int total, int current, string title, CancellationToken token)
        {
            Total = total;
            Current = current;
            Title = title;
            Token = token;
        }

        public int Total { get; set; }
        public int Current { get; set; }
        public string Title { get; set; }
        public CancellationToken Token { get; set; }

        /// <summary>
        /// 0 to 100; an empty run counts as done.
        /// </summary>
        public int Percent => Total <= 0 ? 100 : (int)(Current * 100L / Total);
    }
}
