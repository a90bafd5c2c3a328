/*
 * Extends a save-result object with a typed value and with fluent overloads that return the same
 * instance, so calls can be chained. Error messages are first translated by blocking on an
 * asynchronous translation call, then handed to base-class overloads. The caller's member, file
 * and line are captured automatically. Merging another result can also copy its value when the
 * types match. Failures inside these helpers are logged rather than thrown, except for an empty
 * message.
 */
using Nito.AsyncEx;
using PacketParser.Entities;
using Serilog;
using System;
using System.Runtime.CompilerServices;

namespace PacketParser.BusinessLayer
{
    public   class ReturnedSaveFuncInfoWithValue<T> : ReturnedSaveFuncInfo
    { 
        /// <summary>
        /// Payload carried alongside the status; it changes only by direct assignment or by merging
        /// a result of the same T.
        /// </summary>
        public T value { get; set; } 
        public ReturnedSaveFuncInfoWithValue<T> AddErrorTokenIsCancelled(string message = "token is Cancelled!", string key = "CancellationToken", [CallerMemberName] string memberName = "",
           [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // An empty or null message is rejected before any translation, and this exception
            // escapes, unlike translation failures, which the catch below only logs.
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(nameof(message));
            }
            try
            {
                this.AddError(EnSystem.SendingQueue, AsyncContext.Run(() => PacketParser.Utilities.GetTranslateAsync(message))+$"//{memberName}//{sourceFilePath}//{sourceLineNumber}", key, memberName, sourceFilePath, sourceLineNumber);
            }
            catch (Exception ex)
            {

                Log.Error(ex, $"memberName:{memberName}\r\nsourceFilePath:{sourceFilePath}\r\n" + $"sourceLineNumber:{sourceLineNumber}");
            }
             
            return this;
        }
        public ReturnedSaveFuncInfoWithValue<T> AddReturnedValue(Exception exception, string descriptions="",
                   [CallerMemberName] string memberName = "",
                  [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        { 
             // Forwards the exception to the base class and returns this typed instance, so a
             // chain keeps access to value.
             base.AddReturnedValue(exception,descriptions, memberName, sourceFilePath, sourceLineNumber);
            return this;
        }
        public ReturnedSaveFuncInfoWithValue<T> AddError(EnSystem system,string message,
                   [CallerMemberName] string memberName = "",
                  [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(nameof(message));
            }
            try
            {
                // The key passed on is the literal text "message" produced by nameof, not the
                // message itself.
                this.AddError(system, AsyncContext.Run(() => PacketParser.Utilities.GetTranslateAsync(message)), nameof(message), memberName, sourceFilePath, sourceLineNumber);
            }
            catch (Exception ex)
            {

                Log.Error(ex, $"memberName:{memberName}\r\nsourceFilePath:{sourceFilePath}\r\n" + $"sourceLineNumber:{sourceLineNumber}");
            }
         
            return this;
        }
        public ReturnedSaveFuncInfoWithValue<T> AddError(string message,
                  [CallerMemberName] string memberName = "",
                 [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Goes through the translating overload above, with SendingQueue as the system.
            this.AddError(EnSystem.SendingQueue, message, memberName, sourceFilePath, sourceLineNumber);
            return this;
        }
        public ReturnedSaveFuncInfoWithValue<T> AddReturnedValue(ReturnedSaveFuncInfo returnedSaveFuncInfo, ReturnedState ignoreStates= ReturnedState.None,
           [CallerMemberName] string memberName = "",
           [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Merging through this overload always copies value from a result of the same T.
            AddReturnedValue(returnedSaveFuncInfo, true, ignoreStates, memberName, sourceFilePath, sourceLineNumber);
            return this;
        }
        public ReturnedSaveFuncInfoWithValue<T> AddReturnedValue(ReturnedSaveFuncInfo returnedSaveFuncInfo,bool changeValue, ReturnedState ignoreStates = ReturnedState.None,
           [CallerMemberName] string memberName = "",
           [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {
                if (returnedSaveFuncInfo == null)
                {
                    // This exception is caught by the handler below, so a null argument is only
                    // logged and the method still returns this.
                    throw new ArgumentNullException(nameof(returnedSaveFuncInfo));
                }
                // The value is copied only when changeValue is true and the source is a
                // ReturnedSaveFuncInfoWithValue of the same T; any other result merges its state
                // but leaves value untouched.
                if(returnedSaveFuncInfo is ReturnedSaveFuncInfoWithValue<T> returnedSaveFuncInfoWithValue && changeValue)
                {
                    this.value = returnedSaveFuncInfoWithValue.value;
                }
                 base.AddReturnedValue(returnedSaveFuncInfo, ignoreStates, memberName, sourceFilePath, sourceLineNumber);
                return this;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"memberName:{memberName}\r\nsourceFilePath:{sourceFilePath}\r\n" + $"sourceLineNumber:{sourceLineNumber}");
                return this;
            }
        }

    }
}
