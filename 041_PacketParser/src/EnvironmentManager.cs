/*
 * Caches values of type T by key in memory and persists them as encrypted JSON in machine-level
 * environment variables. SetValue queues SetValueAsync, which fills the buffer and then, under the
 * semaphore, serializes, encrypts and writes the variable. GetValue reads the buffer first and
 * falls back to reading, decrypting and deserializing the variable. Because the fields are static
 * in a generic class, each closed T has its own buffer and semaphore.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser
{
    public class EnvironmentManager<T>
    {
        static SemaphoreSlim _semaphore = new(1, 1);
        static Dictionary<string, T> _buffer = new();

        static async Task SetValueAsync(string key, T obj)
        {
            using var jaeger = new PacketParser.Entities.JaegerMonitor();
            var acquired = false;
            try
            {
                EnvironmentManager<T>._buffer[key] = obj;
                if (key == "LkInfoJson")
                    throw new ArgumentException("از این کلید نباید استفاده شود");

                await EnvironmentManager<T>._semaphore.WaitAsync().ConfigureAwait(false);
                acquired = true;
                var json = Json.ToStringJson(obj);
                var escapedString = Encryption.EncryptData(json, "ENCRYPTION_KEY_PLACEHOLDER");
                Environment.SetEnvironmentVariable(key, escapedString, EnvironmentVariableTarget.Machine);
            }
            catch (Exception ex)
            {
                // Write errors are logged and swallowed, so the caller of SetValue gets no sign
                // that persisting failed.
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                // The acquired flag ensures that an exception thrown before WaitAsync completes
                // does not release a slot this call never took, which would let the count rise
                // above one.
                if (acquired)
                    EnvironmentManager<T>._semaphore?.Release();
            }
        }
        public static void SetValue(string key, T obj)
        {
            SafeTask.Run(() => SetValueAsync(key, obj));
        }
        public static T GetValue(string key)
        {
            using var jaeger = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (EnvironmentManager<T>._buffer.TryGetValue(key, out var value))
                    return value;
                else
                {
                    if (key == "LkInfoJson")
                        throw new ArgumentException("از این کلید نباید استفاده شود");
                    var escapedString = Environment.GetEnvironmentVariable(key, EnvironmentVariableTarget.Machine);
                    // A missing variable, or a decryption that yields nothing, returns default(T)
                    // instead of throwing.
                    if (string.IsNullOrEmpty(escapedString)) return default;
                    var json = Encryption.DecryptString(escapedString, "ENCRYPTION_KEY_PLACEHOLDER");
                    if (string.IsNullOrEmpty(json)) return default;
                    value = PacketParser.Json.FromJson<T>(json);
                    return value;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // Unlike SetValueAsync, read failures are logged and then rethrown to the caller.
                throw;
            }
        }
    }
}
