/*
 * Provides extension methods that turn objects into JSON text or UTF-8 bytes and read them back
 * with Newtonsoft.Json, sharing one settings object that omits default-valued members. Writers
 * swallow failures: they log to WebErrorLog and return an empty string or null. Readers, when
 * asked, log the caller's member, file and line and rethrow; otherwise they return default(T).
 * Thread aborts are always rethrown, and the writers rethrow cancellations too.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace PacketParser
{
    public static class Json
    {
        /// <summary>
        /// Members equal to their type's default (0, false, null) are left out, so a property set
        /// to 0 disappears from the output.
        /// </summary>
        public static JsonSerializerSettings DefaultOptions { get; private set; }

        private static JsonSerializerSettings indentedOptions;

        static Json()
        {
            DefaultOptions = new()
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            };

            // Shares DefaultOptions' contract resolver so indented and compact output name and
            // pick members the same way.
            indentedOptions = new()
            {
                DefaultValueHandling = DefaultValueHandling.Ignore,
                Formatting = Formatting.Indented,
                ContractResolver = DefaultOptions.ContractResolver
            };
        }


        /// <summary>
        /// The item as JSON; with string_empty_to_null, empty string fields are written as null.
        /// </summary>
        public static string ToStringJson(this object? item, bool indented = false, bool string_empty_to_null = false)
        {
            try
            {
                if (item is null)
                    return "";

                JsonSerializerSettings options = indented ? indentedOptions : DefaultOptions;
                // This writes into the shared settings object, so the depth limit of 10 stays for
                // every later reader and writer using these settings, including FromJson.
                options.MaxDepth = 10;

                string data = JsonConvert.SerializeObject(item, options);
                // The replacement works on the finished text, so {"Name":""} becomes
                // {"Name":null}.
                return string_empty_to_null ? data.Replace(":\"\"", ":null") : data;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // After logging, control falls through to the empty-string return, so callers see
                // the same result for a null item and a failed one.
                WebErrorLog.ErrorLogInstance.StartLog(ex, description: "ItemType:" + item.GetType()?.ToString());

            }

            return "";
        }
        /// <summary>
        /// Null settings fall back to DefaultOptions; this overload sets no depth limit and does no
        /// empty-to-null rewrite.
        /// </summary>
        public static string ToStringJson(this object? item, JsonSerializerSettings option)
        {
            try
            {
                if (item is null)
                    return "";

                if (option is null)
                    option = DefaultOptions;

                string data = JsonConvert.SerializeObject(item, option);
                return data;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, description: "ItemType:" + item.GetType().ToString());

            }

            return "";
        }

        /// <summary>
        /// Returns null both for a null item and for a failed serialization.
        /// </summary>
        public static byte[] ToBytesJson(this object? item)
        {
            try
            {
                if (item is null)
                    return null;

                string data = JsonConvert.SerializeObject(item, DefaultOptions);
                var bytes = Encoding.UTF8.GetBytes(data);
                return bytes;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, description: "");

            }

            return null;
        }



        /// <summary>
        /// The compiler fills the caller-info parameters with the calling member, file and line,
        /// which appear in the error log if parsing fails; failures are logged and rethrown.
        /// </summary>
        public static T FromJson<T>(this string data, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return data.FromJson<T>(sendErrorIfException: true, memberName, sourceFilePath, sourceLineNumber);
        }

        public static T FromJson<T>(this string data, bool sendErrorIfException, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return data.FromJson<T>(sendErrorIfException, null, memberName, sourceFilePath, sourceLineNumber);
        }

        public static T FromJson<T>(this string data, bool sendErrorIfException, JsonSerializerSettings? options, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {
                // Empty or whitespace-only text, or text starting with an HTML doctype, yields
                // default(T) without parsing.
                if (string.IsNullOrEmpty(data) || data.Trim() == "" || data.StartsWith("<!DOCTYPE html>"))
                    return default(T);

                if (options is null)
                    options = DefaultOptions;

                var item = JsonConvert.DeserializeObject<T>(data, options);
                return item;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (sendErrorIfException)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, description: "from string\r\n" +
                        "memberName:" + memberName + "\r\n" +
                        "sourceFilePath:" + sourceFilePath + "\r\n" +
                        $"sourceLineNumber:{sourceLineNumber}\r\n" +
                        "//data:" + data);
                    throw;
                }

                return default(T);
            }

        }


        /// <summary>
        /// A plain static call, not an extension; unlike the extension overload it has no HTML
        /// check.
        /// </summary>
        public static T FromJson<T>(string data, JsonSerializerSettings? options, bool sendErrorIfException = true, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {
                if (string.IsNullOrEmpty(data) || data.Trim() == "")
                    return default(T);

                if (options is null)
                    options = DefaultOptions;

                var item = JsonConvert.DeserializeObject<T>(data, options);
                return item;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (sendErrorIfException)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, description: "string+converter\r\n" +
                        "memberName:" + memberName + "\r\n" +
                        "sourceFilePath:" + sourceFilePath + "\r\n" +
                        $"sourceLineNumber:{sourceLineNumber}\r\n" +
                        "//data:" + data);
                    throw;
                }

                return default(T);
            }

        }


        /// <summary>
        /// Decodes the bytes as UTF-8 and parses them with the string overload; a null array gives
        /// default(T).
        /// </summary>
        public static T FromJson<T>(this byte[]? bytes, bool sendErrorIfException = true, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {

                if (bytes is not null)
                {
                    var json = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                    // No caller info is forwarded, so the inner call logs this method as the
                    // caller; with logging on, a parse failure is logged there and again by the
                    // catch below.
                    return json.FromJson<T>(sendErrorIfException);
                }

                return default(T);
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (sendErrorIfException)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, description: "from bytes\r\n" +
                        "memberName:" + memberName + "\r\n" +
                        "sourceFilePath:" + sourceFilePath + "\r\n" +
                        $"sourceLineNumber:{sourceLineNumber}");
                    throw;
                }
                return default(T);
            }

        }


    }
}
