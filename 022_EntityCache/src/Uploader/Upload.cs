using PacketParser.Entities;
using System;

namespace EntityCache.Uploader
{
    /// <summary>
    /// The file upload channel of one context: ClsCache creates it when a buffer is set and
    /// hands it its settings (the buffer to send over, chunk sizes, temp path) through Init.
    /// </summary>
    public class Upload : IDisposable
    {
        public Upload(WebContextHolder context)
        {
            Context = context;
        }

        public WebContextHolder Context { get; }
        public UploadConfig Config { get; private set; }
        public bool IsDisposed { get; private set; }

        public void Init(UploadConfig config)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(Upload));
            if (config == null)
                throw new ArgumentNullException(nameof(config));
            if (config.MinChunkKb <= 0 || config.MaxChunkKb < config.MinChunkKb)
                throw new ArgumentException("chunk sizes are not valid", nameof(config));
            Config = config;
        }

        public void Dispose()
        {
            IsDisposed = true;
            Config = null;
        }
    }
}
