/*
 * WebApiBaseEventArgs carries what a web-API call needs: user name and password, source, Android
 * device id, page size, page number and a typed key. The extension methods convert between the
 * typed-key form and the object-key form. They copy the credentials, source, device id and page
 * size. Neither copies Pages, so every converted result has Pages 0 from the parameterless
 * constructor. The key is never carried over by either method.
 */
using System;

namespace PacketParser.EventArgs.WebApi
{
    public class WebApiBaseEventArgs<T>
    {
        public string UserName { get; set; }
        public string PassWord { get; set; }
        public Entities.ENSource ENSource { get; set; }
        public long AndroidIme { get; set; }
        public short CountInPage { get; set; }
        /// <summary>
        /// تعیین صفحه
        /// </summary>
        public short Pages { get; set; }
        public T Key { get; set; }
        public WebApiBaseEventArgs()
        {

        }
        /// <summary>
        /// Defaults: source Accounting, device id 0, 100 items per page, page 1.
        /// </summary>
        public WebApiBaseEventArgs(T key,string userName,string password, Entities.ENSource eNSource = Entities.ENSource.Accounting, long androidIme = 0, short countInPage = 100, short pages = 1)
        {
            try
            {
                this.UserName = userName;
                this.PassWord = password;
                this.Key = key;
                this.ENSource = eNSource;
                this.AndroidIme = androidIme;
                this.CountInPage = countInPage;
                this.Pages = pages;
            }
            catch (Exception exc)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }
    }
    public static class WebApiBaseEventArgsExtiontion
    {
        /// <summary>
        /// A null item throws inside the try; the error is logged and a result holding only default
        /// values is returned.
        /// </summary>
        public static WebApiBaseEventArgs<Object> CastToNoKey<T>(this WebApiBaseEventArgs<T> item)
        {
            WebApiBaseEventArgs<Object> result = new WebApiBaseEventArgs<object>();
            try
            {
                result.UserName = item.UserName;
                result.PassWord = item.PassWord;
                // The key is dropped rather than boxed, so the result always has a null Key.
                result.Key = null;
                result.ENSource = item.ENSource;
                result.AndroidIme = item.AndroidIme;
                result.CountInPage = item.CountInPage;

            }
            catch (Exception exc)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
            return result;
        }
        /// <summary>
        /// Key stays default(T), for example 0 when T is int or null for a reference type; a null
        /// item is logged and yields an all-default result.
        /// </summary>
        public static WebApiBaseEventArgs<T> CastToKeyNull<T>(this WebApiBaseEventArgs<Object> item)
        {
            WebApiBaseEventArgs<T> result = new WebApiBaseEventArgs<T>();
            try
            {
                result.UserName = item.UserName;
                result.PassWord = item.PassWord;
                result.ENSource = item.ENSource;
                result.AndroidIme = item.AndroidIme;
                result.CountInPage = item.CountInPage;

            }
            catch (Exception exc)
            {
                Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
            return result;
        }
    }
}
