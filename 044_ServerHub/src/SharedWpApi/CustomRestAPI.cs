/*
 * Extends the WooCommerce.NET REST client so that JSON deserialization recovers from malformed or
 * error responses. The public override starts a retrying overload with a budget of 10. That
 * overload strips a leading "true" before a JSON object, replaces unparseable date values with the
 * current time and retries, and turns 403 pages into AuthorizationException. It raises
 * OnAccountSuspended for host or server error pages. Otherwise it parses the body as a WooError
 * and translates known error codes into typed exceptions.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using WooCommerceNET;

namespace SharedWpApi
{
    /// <summary>
    /// Thrown when a failed parse shows an HTML "403 Forbidden" title in the exception message.
    /// </summary>
    public class AuthorizationException : Exception
    {
        public AuthorizationException()
        { }
        public AuthorizationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when the WooError code is "term_exists".
    /// </summary>
    public class TermExists : Exception
    {
        public TermExists()
        { }
        public TermExists(string message) : base(message)
        {
        }
    }

    public class CustomRestAPI : RestAPI
    {
        /// <summary>
        /// Raised when a response body looks like a hosting or server error page, just before the
        /// original exception is rethrown.
        /// </summary>
        public event Func<object, EventArgs, Task> OnAccountSuspended;
        public CustomRestAPI(
               string url,
               string key,
               string secret,
               bool authorizedHeader = true,
               Func<string, string> jsonSerializeFilter = null,
               Func<string, string> jsonDeserializeFilter = null,
               Action<HttpWebRequest> requestFilter = null)
               : base(url, key, secret, authorizedHeader, jsonSerializeFilter, jsonDeserializeFilter, requestFilter)
        {

        }

        public override T DeserializeJSon<T>(string jsonString)
        {
            try
            {
                // Passes the input as both the body and the original data, with 10 as the retry
                // budget.
                return DeserializeJSon<T>(jsonString, 10, jsonString);
            }
            catch (AggregateException e)
            {
                e.LogException();
                Console.WriteLine(string.Join("- ", e.InnerExceptions));
                throw e;
            }
        }

        public T DeserializeJSon<T>(string jsonString, short tryCount, string originalData)
        {
            try
            {
                // An empty originalData falls back to the body being parsed.
                if (string.IsNullOrEmpty(originalData))
                    originalData = jsonString;

                // Removes the four characters of "true", so "true{\"id\":1}" becomes "{\"id\":1}".
                if (jsonString?.StartsWith("true{") == true)
                    jsonString = jsonString.Substring(4, jsonString.Length - 4);

                // A null or empty body yields default(T), which is null for reference types,
                // instead of an error.
                if (!string.IsNullOrEmpty(jsonString))
                    return base.DeserializeJSon<T>(jsonString);
                else
                    return default;
            }
            catch (Exception ex)
            {
                // Checked before every other mapping, so with no retries left even a 403 page is
                // logged and rethrown unchanged.
                if (tryCount <= 0)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }

                if (ex.Message.Contains("<title>403 Forbidden</title>"))
                    throw new AuthorizationException();

                if (ex.Message.Contains("was not recognized as a valid DateTime"))
                {
                    // Takes the text between the first pair of single quotes in the message, which
                    // is the rejected value. Every occurrence of that text in the JSON is replaced
                    // and the parse is retried with one fewer attempt, so at most 10 date fixes
                    // run.
                    var wrongDate = ex.Message.Split('\'')[1];

                    var fixedJson = jsonString.Replace(wrongDate, DateTime.Now.ToString(base.DateTimeFormat));
                    return DeserializeJSon<T>(fixedJson, --tryCount, originalData);
                }

                if (ex.Message.Contains(" The token 'true' was expected but found 'true{"))
                    return DeserializeJSon<T>(jsonString.Replace("true{", "{"));

                // Both sides are lowercased, so the match ignores case.
                bool isTemporaryErrorMessage = jsonString.ToLower().Contains("Account Suspended".ToLower()) ||
                        jsonString.ToLower().Contains("An application error occurred on the server".ToLower()) ||
                        jsonString.ToLower().Contains("Server Error in".ToLower()) ||
                        jsonString.ToLower().Contains("Runtime Error".ToLower()) ||
                        jsonString.ToLower().Contains("The remote name could not be resolved".ToLower());

                if (isTemporaryErrorMessage ||
                    jsonString.ToLower().Contains("This site can’t be reached".ToLower()))
                {
                    // The event is raised only when something is subscribed; the exception is
                    // rethrown either way.
                    if (OnAccountSuspended != null)
                        OnAccountSuspended.RaiseEvent(this, new EventArgs());

                    throw;
                }

                // Returns normally when no known error code matches, and the original exception is
                // then rethrown.
                HandleJsonExceptions(jsonString);
                throw;
            }
        }

        /// <summary>
        /// Parses the body as a WooError and throws the exception that matches its code. If the
        /// body is not a WooError either, it logs the URL and raw body and rethrows that parse
        /// failure in place of the original exception.
        /// </summary>
        private void HandleJsonExceptions(string jsonString)
        {
            var error = new WooError();
            try
            {
                error = base.DeserializeJSon<WooError>(jsonString);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "❌❌#wc_url:" +
                    wc_url + "❌❌\r\n❌❌❌❌#data_from_deserialize catch:\r\n" +
                    jsonString + "\r\n❌❌❌❌#EndData");
                throw;
            }

            if (error.Code == "woocommerce_rest_invalid_id" ||
                error.Code == "woocommerce_rest_shop_order_invalid_id" ||
                error.Code == "woocommerce_rest_product_invalid_id" ||
                error.Code == "woocommerce_rest_product_variation_invalid_id")
                throw new KeyNotFoundException("id not exists");

            // The parameter name tells the caller which field was rejected. For rest_invalid_param
            // it comes from error.Data.
            if (error.Code == "registration-error-username-exists")
                throw new ArgumentException("", "Username");
            if (error.Code == "registration-error-email-exists")
                throw new ArgumentException("", "Email");
            if (error.Code == "rest_invalid_param")
                throw new ArgumentException("", error.Data);

            if (error.Code == "error" && error.Message == "این نام کاربری قبلا گرفته شده است!")
                throw new ArgumentException("", "Username");

            if (error.Code == "woocommerce_product_image_upload_error" || error.Code == "woocommerce_product_invalid_image_id")
                throw new BadImageFormatException("");

            if (error.Code == "term_exists")
                throw new TermExists();
        }
    }
}
