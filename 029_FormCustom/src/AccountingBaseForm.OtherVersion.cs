/*
 * Form base that forwards a context identifier and a BaseFormConfig to LkUiFactory; the
 * one-argument constructor supplies a config that turns off font and back-color changes and turns
 * on ChangeOriginalKey.
 */
using FormCustom.Froms.LkManage;

namespace FormCustom
{
    public class AccountingBaseForm : LkUiFactory
    {
        static BaseFormConfig Config => new BaseFormConfig { ChangeFont = false, ChangeOriginalKey = true , ChangeBackColor = false };
        protected AccountingBaseForm(string contextGuid, BaseFormConfig _config = null) : base(contextGuid, _config)
        {
        }

        public AccountingBaseForm(string contextGuid) : base(contextGuid , Config)
        { }
        public AccountingBaseForm() : base("")
        { }
    }

   
}
