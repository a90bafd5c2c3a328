using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using Serilog;

namespace AccountingUi.WizardForms
{
    /// <summary>
    /// The members InitAsync hooks up once a fiscal year opens: the app domain's type-resolve and
    /// first-chance handlers and the resend of the documents the server has not received.
    /// </summary>
    public partial class AccountingInitializer
    {
        /// <summary>
        /// A type asked for by name (serialized settings, designer data) that no assembly offered:
        /// the loaded assemblies are searched for it by full name, then by short name.
        /// </summary>
        private static Assembly CurrentDomain_TypeResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                var name = args?.Name;
                if (string.IsNullOrEmpty(name)) return null;
                var typeName = name.Split(',')[0].Trim();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    if (asm.GetType(typeName, false) != null)
                        return asm;
                }
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    if (types.Any(t => t.Name == typeName))
                        return asm;
                }
                Log.Warning("Type {TypeName} could not be resolved", name);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return null;
        }

        /// <summary>
        /// Every exception thrown in the program, caught or not, is written to the debug log, so a
        /// failure that a catch hides can still be traced.
        /// </summary>
        private static void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            try
            {
                if (e?.Exception is OperationCanceledException) return;
                Log.Debug(e?.Exception, "First chance exception");
            }
            catch
            {
                // logging must never throw from inside the runtime's exception dispatch
            }
        }

        /// <summary>
        /// Sends the documents (sanads) that have not reached the server yet, like the Resend*
        /// steps above; it runs on every start since only unsent documents are sent.
        /// </summary>
        private static async Task ResendSanadsToServerAsync(string contextGuid)
        {
            try
            {
                var res = await SanadBusiness.ResendNotSentsAsync(contextGuid, CancellationToken.None);
                if (res.HasError)
                    Log.Warning("ResendSanadsToServerAsync: {Message}", res.ErrorMessage);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
