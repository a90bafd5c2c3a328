namespace PacketParser
{
    /// <summary>
    /// The forms of JaegerBuilder the service's start calls. SetExpireDate: the date after which a
    /// program's tracing stops; from then on the builder is disabled.
    /// </summary>
    public static class JaegerBuilderExtensions
    {
        public static JaegerBuilder SetExpireDate(this JaegerBuilder builder, DateTime expireDate)
        {
            if (DateTime.Now > expireDate)
                builder.SetEnabled(false);
            return builder;
        }

        /// <summary>
        /// Builds the tracer unless the start is already being cancelled.
        /// </summary>
        public static void Build(this JaegerBuilder builder, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            builder.Build();
        }
    }
}
