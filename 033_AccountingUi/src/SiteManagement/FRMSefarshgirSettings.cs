/*
 * Shows a settings form where an HTML text is loaded from a web API into an editor, changed by the
 * user and saved back. The constructor stores the credentials, source and key that every call
 * needs. On load, LoadDataAsync fetches the value and puts it in the editor, or reports the error
 * and closes with Cancel. Accept first sends the editor HTML through CLSImage.UploadImagesAsync,
 * then saves the returned text under Key as a one-item WebApplicationSetting list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using Serilog;

namespace AccountingUi.SiteManagement
{
    
    public partial class FRMSefarshgirSettings : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// The credential and source fields are set only in the constructor and are passed
        /// unchanged to each API call.
        /// </summary>
        string UserNmae;
        string Password;
        long AndroidIme;
        ENSource _Ensource = ENSource.Native;
        string Key;

        
        /// <summary>
        /// If anything here throws, the error is only logged and the form still opens, possibly
        /// with unset fields.
        /// </summary>
        public FRMSefarshgirSettings(string contextGuid,string userName, string password, ENSource eNsource, long androidIme,string key = "Sefarshgir_AppRules", string title = "قوانین برنامه سفارشگیر") : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Key = key;
                UserNmae = userName;
                Password = password;
                _Ensource = eNsource;
                AndroidIme = androidIme;
                this.Text = title;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        /// <summary>
        /// Logs and rethrows any failure, so the caller's catch decides how the user sees it.
        /// </summary>
        async System.Threading.Tasks.Task<WebResponse<string>> LoadDataAsync(string key)
        {
            try
            {
                var result =
                    await ApiConsumers.SafareshgirSettingApiConsumer.Getasync(
                        new WebApiBaseEventArgs<string>(key
                            , UserNmae
                            , Password
                            , _Ensource
                            , AndroidIme
                            , 100
                            , 1), "Sefarshgir_AppRules");

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Closes with Cancel without calling the API, so nothing typed in the editor is saved.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Any status other than OK closes the form with Cancel after showing the server's
        /// Description. A null Data becomes an empty editor.
        /// </summary>
        private async void FRMSefarshgirSettings_Load(object sender, EventArgs e)
        {
            try
            {
                var result1 = await LoadDataAsync(Key);
                if (result1.HttpClietnStatusCode == System.Net.HttpStatusCode.OK)
                {
                    editor2.Html =result1.Data??"";
                }
                else
                {
                    var errormessage = new ReturnedSaveFuncInfo();
                    errormessage.AddError(EnSystem.Client, result1.Description);
                    await this.ShowReturnedSavedFuncInfoAsync(errormessage);
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                var errormessage = new ReturnedSaveFuncInfo();
                errormessage.AddReturnedValue(exception);
                await this.ShowReturnedSavedFuncInfoAsync(errormessage);
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            // Created before the try so that both a non-OK response and an exception add to the
            // same object, which the finally block then shows once.
            var errormessage = new ReturnedSaveFuncInfo();

            try
            {
                // Disabled while the upload and save calls are awaited, so a second click can't
                // start a second save.
                BtnAccept.Enabled = false;
               
                List<WebApplicationSetting> applicationSetting = new List<WebApplicationSetting>();

                WebApplicationSetting Apitem = new WebApplicationSetting();
                Apitem.Name = Key;

                // The stored value is the string that UploadImagesAsync returns for the editor
                // HTML, not the raw editor HTML.
                Apitem.Val = await
                    Classess.CLSImage.UploadImagesAsync(0, editor2.Html, UserNmae, Password, _Ensource, AndroidIme);
                applicationSetting.Add(Apitem);


                var result1 =
                    await ApiConsumers.SafareshgirSettingApiConsumer.SaveAsync(
                        new WebApiBaseEventArgs<List<WebApplicationSetting>>(
                            applicationSetting, UserNmae, Password, _Ensource, AndroidIme, 100, 1));

                // Only an OK status closes the form with OK. Otherwise the form stays open so the
                // user can retry.
                if (result1.HttpClietnStatusCode == System.Net.HttpStatusCode.OK)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                    errormessage.AddError(EnSystem.Client, result1.Description);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                errormessage.AddReturnedValue(exception);
            }
            finally
            {
                BtnAccept.Enabled = true;
                // Shown only when an error was added. On success HasError stays false, so no
                // message appears.
                if (errormessage.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(errormessage);
                }
            }
        }
    }
}
