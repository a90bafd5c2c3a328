/*
 * Builds the module-specific contexts from a connection string, a transaction name, a timeout and
 * the caller's info. GetInstance switches on EnCacheConfig and forwards every argument unchanged
 * to the matching Get...Instance method. That method constructs one concrete context and returns
 * it; through GetInstance it reaches the caller typed as a BaseModelContext, and the caller owns
 * it.
 */
namespace JallaLio.Model
{
    using PacketParser.Entities;
    using System;
    public static class ContextFactory
    {




        public static Dpt_ModelContext GetDepartmentInstance(string connectionString, string tranName, int timeout, string debugerMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // Passes debugerMessage third and timeout fourth, positionally; GetAccInstance uses
            // the opposite order.
            var dcontext = new Dpt_ModelContext(connectionString, tranName, debugerMessage, timeout, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
            return dcontext;
        }




        public static Acc_ModelContext GetAccInstance(string connectionString, string tranName, int timeout, string debugerMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // The only factory that passes timeout positionally before debugerMessage, the same
            // order as the BaseModelContext constructor.
            var dcontext = new Acc_ModelContext(connectionString, tranName, timeout, debugerMessage, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
            return dcontext;
        }




        public static Global_ModelContext GetGlobalInstance(string connectionString, string tranName, int timeout, string debugerMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            var dcontext = new Global_ModelContext(connectionString, tranName, debugerMessage, timeout: timeout, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
            return dcontext;
        }




        public static Adv_ModelContext GetAdvInstance(string connectionString, string tranName, int timeout, string debugerMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            var dcontext = new Adv_ModelContext(connectionString, tranName, debugerMessage, timeout: timeout, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
            return dcontext;
        }


        public static Att_ModelContext GetAttInstance(string connectionString, string tranName, int timeout, string debugerMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            var dcontext = new Att_ModelContext(connectionString, tranName, debugerMessage, timeout: timeout, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
            return dcontext;
        }



        /// <summary>
        /// Each case creates a new instance, so two calls never share a context. Any EnCacheConfig
        /// value without a case, including an out-of-range integer cast to the enum, throws
        /// NotImplementedException.
        /// </summary>
        public static BaseModelContext GetInstance(EnCacheConfig config, string connectionString, string tranName, int timeout, string debugerMessage, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            switch (config)
            {
                case EnCacheConfig.Accounting:
                    return GetAccInstance(connectionString, tranName, timeout, debugerMessage, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
                case EnCacheConfig.Advertise:
                    return GetAdvInstance(connectionString, tranName, timeout, debugerMessage, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
                case EnCacheConfig.Global:
                    return GetGlobalInstance(connectionString, tranName, timeout, debugerMessage, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
                case EnCacheConfig.Attendance:
                    return GetAttInstance(connectionString, tranName, timeout, debugerMessage, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
                case EnCacheConfig.Department:
                    return GetDepartmentInstance(connectionString, tranName, timeout, debugerMessage, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
                default:
                    throw new NotImplementedException();
            }
        }



    }




}
