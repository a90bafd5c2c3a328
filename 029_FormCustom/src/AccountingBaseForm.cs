/*
 * Gives forms an alternative base constructor. The public constructor that takes a context passes
 * a shared configuration with font and back-colour changes turned off. The parameterless one
 * passes an empty context.
 */
using FormCustom.Forms;
using FormCustom.Froms.LkManage;
using PacketParser;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using System.Windows.Forms;

namespace FormCustom
{
    public class AccountingBaseForm : FormCustom.Froms.LkManage.LkUiFactory
    {
        /// <summary>
        /// Builds a new config object on every read, so callers never share one instance.
        /// </summary>
        private static BaseFormConfig Config => new BaseFormConfig { ChangeFont = false, ChangeBackColor = false };
        protected AccountingBaseForm(string contextGuid, BaseFormConfig _config = null) : base(contextGuid, _config)
        {
        }

        public AccountingBaseForm(string contextGuid) : base(contextGuid, Config)
        {
        }

        public AccountingBaseForm() : base("")
        {
        }
    }
}
