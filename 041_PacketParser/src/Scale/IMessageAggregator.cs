namespace PacketParser.Scale
{
    /// <summary>
    /// Receives what the scales send (factors, weights, user messages) and resolves which stored
    /// scale a connection belongs to; one is registered per scale number in
    /// MessageAggregatorInstance.
    /// </summary>
    public interface IMessageAggregator : IScaleEventReceiver, IScaleResolver
    {
        /// <summary>
        /// Drops the state kept for the scales, so the service can start over.
        /// </summary>
        void Reset();
    }
}
