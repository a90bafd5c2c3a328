namespace PacketParser.AI.Prompt
{
    /// <summary>
    /// A text request for an AI service together with its generation limits: the largest number
    /// of tokens in the reply and the sampling temperature.
    /// </summary>
    public abstract class BasePrompt
    {
        protected readonly int maxTokens;
        protected readonly double temperature;

        protected BasePrompt(int maxTokens, double temperature)
        {
            this.maxTokens = maxTokens;
            this.temperature = temperature;
        }

        /// <summary>
        /// The request text sent to the service.
        /// </summary>
        public abstract string Prompt { get; }
    }
}
