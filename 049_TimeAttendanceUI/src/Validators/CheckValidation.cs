using System;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using FormCustom;
using PacketParser.Entities;


namespace TimeAttendanceUI.Validators
{
    class CheckValidation
    {
        /// <summary>
        /// متد برسی خطا
        /// </summary>
        /// <returns>اگر خطا وجود نداشته باشد مقدار یس و در موارد دیگر عدد نو یا نتیجه فرم نمایش خطا
        /// بازگشت داده می شود
        /// </returns>
        public static DialogResult Validtor(string contextGuid,ReturnedSaveFuncInfo pObj, bool isShowMessage = true)
        {
            try
            {
                // No is the default: it means issues that were not shown, and the catch path below
                // also returns it.
                DialogResult retVal = DialogResult.No;
                if (!pObj.HasError && !pObj.HasWarning)
                {
                    retVal = DialogResult.Yes;
                    
                }
                // With isShowMessage false, any error or warning yields No without showing a
                // dialog.
                if (retVal == DialogResult.Yes || !isShowMessage)
                    return retVal;
                Form frmMessage=new FormCustom.FrmShowErrorMessage(contextGuid,pObj);
                frmMessage.ShowDialog();
                 retVal=frmMessage.DialogResult;
                 return retVal;
                
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return DialogResult.No;
        }
       
    }
}
