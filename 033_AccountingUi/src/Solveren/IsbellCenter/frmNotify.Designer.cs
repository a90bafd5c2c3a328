using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Solveren.IsbellCenter
{
    public class frmNotify : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private bool _isDisposed=false;
        public bool IsDisposed => _isDisposed||base.IsDisposed;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
           try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");

            }
        }



        private  frmNotify(string contextGuid, ClientHub.IssabelClient client) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                if (client != null)
                {
                    client.Changed += Client_Changed;
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
            }
        }

        private static Dictionary<string, frmNotify> _instance=new Dictionary<string, frmNotify>();
        public static frmNotify GetInstance(string contextGuid, ClientHub.IssabelClient client)
        {
            frmNotify _instanceItem = null;
            try
            {
                if (!_instance.TryGetValue(contextGuid, out _instanceItem))
                {
                    _instanceItem = new frmNotify(contextGuid,  client);
                    _instance.Add(contextGuid, _instanceItem);
                }
                else if(_instanceItem?.IsDisposed??true)
                {
                    _instanceItem = new frmNotify(contextGuid, client);
                    _instance.Remove(contextGuid);
                    _instance.Add(contextGuid, _instanceItem);
                }
            
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");

            }
            return _instanceItem;
        }
        private async Task Client_Changed(object sender, PacketParser.EventArgs.ConnectionEventArgs<Microsoft.AspNetCore.SignalR.Client.HubConnectionState> e)
        {
            try
            {
                if (IsDisposed)
                    return;

                Invoke(new Action(() =>
                {
                    if (IsDisposed)
                    return;

                    try
                    {

                        var state = e.ConnectionData.First();
                        switch (state)
                        {
                            case Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected:
                                this.notifyIcon.Icon = Properties.Resources.np_call_center_Disconnect;
                                
                                break;
                            case Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected:
                                this.notifyIcon.Icon = Properties.Resources.np_call_center_Connect;
                                break;
                            default:
                                break;
                        }
                     }
                    catch (Exception exp)
                    {
                        Serilog.Log.Error(exp, "");
                    }
                }));
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");

            }
        }

        private void frmNotify_FormClosed(object sender, FormClosedEventArgs e)
        {

            this.Dispose(true);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "سرویس ایزابل";
            this.notifyIcon.Visible = true;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // frmNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(120, 57);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmNotify";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmNotify_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon1;
    }
}
