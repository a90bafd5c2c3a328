/*
 * Hosts the SBXPC ActiveX control inside a borderless, hidden form so its methods can be called
 * without showing any window. The constructor builds the control, forces its window handle to
 * exist, and stores the connection parameters. Connect later passes those parameters to
 * ConnectTcpip through a dynamic call. Connect and Disconnect both log exceptions with Serilog
 * instead of throwing, so callers only ever see the Conected flag they return.
 */
using System;

namespace TimeAttendanceDevices
{
    using System.Windows.Forms;

    public class ActivexFormHidden : Form
    {
        public object SbxpcControl;
        public ActivexFormHidden(int deviceNum, int password, string ip, int port)
        {
            // The control is built and configured before the connection fields are set, and it is
            // kept in SbxpcControl as an object, so later calls reach it through dynamic dispatch.
            AxSBXPCLib.AxSBXPC ax = CreateAxSbxpcControl();
            Controls.Add(ax);
            SbxpcControl = ax;

            // An ActiveX control only becomes usable once its window handle exists, so the handle is
            // created below once the form is set up; Load also creates it if the form is shown.
            Load += delegate { ax.CreateControl(); };

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar  =  false;
            Visible = false;
            _ = ax.Handle;

            _gMachineNumber = deviceNum;
            _Password = password;
            _IP = ip;
            _Port = port;
        }
        /// <summary>
        /// Sets up the control between BeginInit and EndInit and also sets this form's client size,
        /// name and caption. An exception during setup is caught and ignored, and the control is
        /// still returned.
        /// </summary>
        private AxSBXPCLib.AxSBXPC CreateAxSbxpcControl()
        {
            AxSBXPCLib.AxSBXPC axSBXPC1;
            axSBXPC1 = new AxSBXPCLib.AxSBXPC();
            try
            {
                ((System.ComponentModel.ISupportInitialize)(axSBXPC1)).BeginInit();
                this.SuspendLayout();
                // axSBXPC1
                axSBXPC1.Enabled = true;
                axSBXPC1.Location = new System.Drawing.Point(12, 211);
                axSBXPC1.Name = "axSBXPC1";
                axSBXPC1.Size = new System.Drawing.Size(100, 50);
                axSBXPC1.TabIndex = 0;
                // Ebio
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(292, 273);
                this.Controls.Add(axSBXPC1);
                this.Name = "Ebio";
                this.Text = "E";
                ((System.ComponentModel.ISupportInitialize)(axSBXPC1)).EndInit();
                this.ResumeLayout(false);

            }
            catch (Exception ex)
            {

            }

            return axSBXPC1;
        }
        public bool Connect()
        {
            try
            {
                // An existing connection is dropped first. Conected takes Disconnect's result,
                // which stays true only if Disconnect threw. The connect attempt runs in either
                // case.
                if (Conected) Conected = Disconnect();

                // _IP is passed by ref to match the control's method signature. If the call
                // throws, the error is logged and Conected keeps the value it had before the
                // attempt.
                Conected = ((dynamic)SbxpcControl).ConnectTcpip(_gMachineNumber, ref _IP, _Port, _Password);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Conected;
        }
        /// <summary>
        /// Returns false after a successful disconnect. If the call throws, it logs the error and
        /// returns the unchanged previous state.
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                ((dynamic)SbxpcControl).Disconnect();
                Conected = false;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Conected;
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ActivexFormHidden
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "ActivexFormHidden";
            this.Text = "ActivexFormHidden";
            this.ResumeLayout(false);

        }


        private int[] _gTemplngEnrollData =  new int[DATASIZE_FACE];
        private byte[] _gbytEnrollData = new byte[DATASIZE_FACE * 5];

        private int _gMachineNumber = 1;
        private readonly int _Password = 0;
        private const int DATASIZE = 354;
        private const int DATASIZE_FACE = 6917;
        private string _IP = "";
        private int _Port = 0;

        /// <summary>
        /// Written only by Connect and Disconnect; the setter is private, so outside code can only
        /// read it.
        /// </summary>
        public bool Conected { get; private set; } = false;
        private System.ComponentModel.IContainer components = null;
    }
}
