using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using EntityCache.Interfaces.Notification;
using PacketParser.Entities;

namespace FormCustom.Notification
{
    /// <summary>
    /// The fields of the pop-up that neither the form's code (FrmSimpleNotification.cs) nor its designer
    /// piece (.Designer.cs) declares: the designer's controls and the state the code keeps.
    /// </summary>
    public partial class FrmSimpleNotification
    {
        private IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private Label lblDateTime;
        private Label lblTitle;
        private PictureBox picCustomer;
        private Label lblMessage;
        private Panel panel1;

        private bool _isDisposed;
        private string _title;
        private string _message;
        private ReturnedState _status;
        private Action _clickAction;
        private Action _doubleClickAction;
        private CancellationTokenSource _autoDisposedToken;
        private bool mouseIsDown;
        private Point firstPoint;

        /// <summary>The notice factory of this pop-up's context, set by the constructor without a message.</summary>
        public NotificationAggregator Instance { get; private set; }
    }
}
