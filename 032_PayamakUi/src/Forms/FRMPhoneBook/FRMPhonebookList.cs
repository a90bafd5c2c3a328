/*
 * Shows the contact list in select mode as a maximized dialog. It forwards shortcut keys to the
 * list control and closes with OK when selection finishes or Cancel on exit. Callers then read
 * Mobiles. Errors in each handler are logged through Serilog rather than rethrown.
 */
using FormCustom.Cache;
using PayamakUi.UC.UCPhoneBook;
using Serilog;
using PayamakDAL.Business;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Drawing.Drawing2D;


namespace PayamakUi.Forms.FRMPhoneBook
{
    public class FRMPhonebookList : CacheBaseForm
    {
        private Blacklist _blacklist;
        private IContainer components;

        internal UCPhoneBook_Main UCtel1;

        public FRMPhonebookList(string contextGuid) : base(contextGuid)
        {
            // Because the designer sets KeyPreview, the form sees these keys before the focused
            // child control does.
            KeyDown += FRMPhonebook_KeyDown;
            try
            {

                InitializeComponent();

                UCtel1.ContextGuid = contextGuid;
                
                UCtel1.SelectionFinished += UCtel1_SelectionFinished1;
                // The load is started without being awaited. Any exception from the setup above is
                // logged, and the form is still constructed.
                UCtel1.LoadDataAsync(0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

     
        private void UCtel1_SelectionFinished1()
        {
            try
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


     


        /// <summary>
        /// Insert, Delete and F7 call the control's Insert, Delete and UpdateSelectedItem. Escape
        /// closes with Cancel, and any other key is ignored.
        /// </summary>
        private void FRMPhonebook_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys keyCode = e.KeyCode;
                if (keyCode == Keys.Insert)
                {
                    UCtel1.Insert();
                }
                else if (keyCode == Keys.Delete)
                {
                    UCtel1.Delete();
                }
                else if (keyCode == Keys.F7)
                {
                    UCtel1.UpdateSelectedItem();
                }
                else if (keyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Meant to be read after the dialog closes. If reading the control's value throws, the
        /// error is logged and an empty string is returned instead.
        /// </summary>
        public string Mobiles
        {
            get
            {
                try
                {

                    return UCtel1.Mobiles;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return "";
                }
            }
        }

       

        private void UCtel1_Exit_Click()
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void UCtel1_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.UCtel1 = new PayamakUi.UC.UCPhoneBook.UCPhoneBook_Main();
            this.SuspendLayout();
            // 
            // UCtel1
            // 
            this.UCtel1.BackColor = System.Drawing.Color.AliceBlue;
            this.UCtel1.ContextGuid = null;
            this.UCtel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UCtel1.Location = new System.Drawing.Point(0, 0);
            this.UCtel1.Name = "UCtel1";
            this.UCtel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UCtel1.SelectMode = true;
            this.UCtel1.Size = new System.Drawing.Size(784, 562);
            this.UCtel1.TabIndex = 0;
            this.UCtel1.SelectionFinished += new PayamakUi.UC.UCPhoneBook.UCPhoneBook_Main.SelectionFinishedEventHandler(this.UCtel1_SelectionFinished1);
            this.UCtel1.Exit_Click += new PayamakUi.UC.UCPhoneBook.UCPhoneBook_Main.Exit_ClickEventHandler(this.UCtel1_Exit_Click);
            this.UCtel1.Click += new System.EventHandler(this.UCtel1_Click);
            // 
            // FRMPhonebookList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.UCtel1);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "FRMPhonebookList";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لیست مخاطبین";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

    }


}
