using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AccountingUi.Class;
using AccountingUi.Hesab.ErrorForms;
using FormCustom.UC;
using FormCustom;
using AccountingDal.Access.Interfaces;

namespace AccountingUi.Moghayerat;

public partial class frmDocumentReview : AccountingBaseForm
{
    public IMenuAccess Access { get; private set; }
    /// <summary>
    /// Set at the start of Dispose so that later calls return at once.
    /// </summary>
    private bool _isDisposed = false;
    private IContainer components;
    private GroupBox groupBox2;
    private UcButtons btnMoein;
    private UcButtons btnTafsilGroup;
    private UcButtons btnProduct;
    private UcButtons btnTafsil;
    private UcButtons btnKol;
    private GroupBox groupBox1;
    private UcButtons btnDocumentError;
    private UcButtons btn23;
    private UcButtons btn22;
    private UcButtons btn21;
    private UcButtons btnSanadError;
    private UcButtons btn25;
    private UcButtons btn24;
    private UcButtons btn27;
    private UcButtons btn26;
    private UcButtons btn28;
    private UcButtons btn29;
    private UcButtons btn30;
    private FlowLayoutPanel flowLayoutPanel1;
    private UcButtons btn31;
    private UcButtons btn32;
    private UcButtons btn33;
    private UcButtons btn34;
    private UcButtons btn35;
    private UcButtons btn36;
    private UcButtons btn37;
    private UcButtons btn38;
    private UcButtons btn39;
    private UcButtons btn40;
    private UcButtons btn41;
    private UcButtons btn42;
    private UcButtons btn43;
    private UcButtons btn44;
    private UcButtons btn45;
    /// <summary>
    /// This hides the base IsDisposed. Code that reaches the form through a Form or Control
    /// reference still reads the base value, not this one.
    /// </summary>
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    /// <summary>
    /// Opens a modeless frmParentAggregator with two pages. The first is the caller's form and icon
    /// state; the second is always a new FrmSucess marked Info and Successful. Any exception from
    /// building or showing it is logged and swallowed, so the caller gets no signal that nothing
    /// appeared.
    /// </summary>
    void ShowErrorForm(Tuple<Form, short, ReturnedState> value)
    {
        try
        {
            var valChil = new List<Tuple<Form, short, ReturnedState>>
                {
                    value,
                    new Tuple<Form, short, ReturnedState>((new FrmSucess(ContextGuid)), (short)ImageMessages.Info, ReturnedState.Successful)
                };
            var frm = new frmParentAggregator(ContextGuid, valChil);
            frm.Show(this);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    /// <summary>
    /// This can run more than once: FormClosed calls it, and the framework may call it again. The
    /// flag is set before anything is disposed, so a call made during disposal returns early
    /// instead of disposing twice. Exceptions are logged and not rethrown.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            components?.Dispose();
            // Runs after the owned components so the base form is torn down last.
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// The menu access is stored before any button can be clicked. Every handler dereferences
    /// Access without a null check, so menu must not be null.
    /// </summary>
    public frmDocumentReview(string contextGuid, IMenuAccess menu) : base(contextGuid)
    {
        InitializeComponent();

        Access = menu;
    }

#if false // another version: Access.Call/ActionResult checks and the repair tools frmGeneralTarazErrors/FrmBackRecoveryTarazeh exist in no part; the buttons run their checks in frmDocumentReview.Checks.cs
    private async void btnKol_OnClick(object sender, EventArgs e)
    {
        // Every button checks the same menu item, so a user allowed one review or repair action on
        // this screen is allowed all of them. The lambda only reports success once CheckPermission
        // has completed; any other outcome is left for Access.Call to turn into the result checked
        // below.
        var back = await Access.Call($"پاسخ خظای کد حساب کل",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        // If the call fails, the title and message are logged, shown to the user, and nothing is
        // opened. The same pattern repeats in every handler below.
        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // The number passed to frmGeneralTarazErrors selects which review it shows: 1 to 7 across
        // the buttons of this group. This is the only one opened modeless with Show, so the user
        // can keep working on this screen while it is open.
        var form = new frmGeneralTarazErrors(ContextGuid, 1);
        form.Show(this);
    }

    private async void btnMoein_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"پاسخ خطای کد حساب معین",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Opened modally with ShowDialog, so the handler's continuation waits here until the user
        // closes the review. It is kept out of the taskbar because it is owned by this screen.
        var form = new frmGeneralTarazErrors(ContextGuid, 2);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btnTafsil_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"پاسخ خطای کد حساب تغصیلی",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var frm = new frmGeneralTarazErrors(ContextGuid, 3);
        // The clutter removal runs here, inside the click handler, before any window is shown. The
        // user therefore waits until it finishes.
        frm.RunClutterRemoval();
        // Only Error and Successful are handled. For any other ResClutterRemovalValue nothing is
        // shown and the form is never displayed.
        switch (frm.ResClutterRemovalValue)
        {
            case ErrorOfBack.Error:
                MessageBox.Show(frm.ResClutterRemovalMessage, caption: "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                break;
            case ErrorOfBack.Successful:
                // On success the same form instance is passed on and is shown inside the
                // aggregator rather than on its own.
                ShowErrorForm(Tuple.Create((Form)frm, (short)ImageMessages.Success, ReturnedState.Successful));
                break;
        }
    }

    private async void btnTafsilGroup_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"پاسخ خطای کد تفصیل گروهی",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Code 4 selects the group detail review; it shares the form with codes 1 to 7.
        var form = new frmGeneralTarazErrors(ContextGuid, 4);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btnProduct_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"پاسخ خطای کد کالا",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new frmGeneralTarazErrors(ContextGuid, 5);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btnSanadError_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"پاسخ خطاهای ترازی",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }


        // Code 6 selects the balance error review.
        var form = new frmGeneralTarazErrors(ContextGuid, 6);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btnDocumentError_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"پاسخ خطاهای گزارشات صورت های مالی",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Code 7 selects the financial report error review and is the last code used with
        // frmGeneralTarazErrors.
        var form = new frmGeneralTarazErrors(ContextGuid, 7);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn21_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی اسناد تراز شده",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // For FrmBackRecoveryTarazeh, the number passed is always the same as the button's suffix;
        // for example, btn21 passes 21. If a button is added or renumbered, keep this pairing so
        // the job it runs matches its label.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 21);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn22_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی ماده جواب به اسناد تراز شده",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 22);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn23_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی شماره صورتحساب به اسناد تراز شده",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 23);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn24_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی تاریخ اسناد تراز شده",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 24);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn25_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی اسناد دستوری",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 25);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn26_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی میزان تسویه (انتقال) فاکتورها به اسناد",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 26);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn27_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی کد بانک به تنظیمات گزارش صندوق",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 27);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn28_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"تصحیح کد تنظیم گروهی مشتری و تامین کنندگان",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Code 28 works on customer and supplier group settings, not on documents.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 28);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn30_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"تنظیم درخت حسابها مطابق ساختار متدی",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // btn30 sits before btn29 in this file, but each one still passes its own number: 30 here
        // and 29 below.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 30);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn29_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی سرفصل مطابق با درخت حساب",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Code 29 is paired with btn29 even though it is declared after btn30.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 29);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

#endif
    /// <summary>
    /// Disposing here means the form cannot be shown again after it closes. A new instance has to
    /// be created each time.
    /// </summary>
    private void frmDocumentReview_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// Escape closes the form. Close raises FormClosed, which then disposes the form through the
    /// handler above.
    /// </summary>
    private void frmDocumentReview_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

#if false // another version: Access.Call/ActionResult checks and the repair tools frmGeneralTarazErrors/FrmBackRecoveryTarazeh exist in no part; the buttons run their checks in frmDocumentReview.Checks.cs
    private async void btn31_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"عدم لحاظ مانده مبدا و مقصد در تراز",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Codes 31 and 34 operate on the same setting in opposite directions: 31 applies it and 34
        // restores it.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 31);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn32_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($" درج تگ تمام شرح اسناد و آنالیز آن",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Codes 32 and 35 are a pair: 32 inserts the description tags and 35 removes them.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 32);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn33_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"انقال پروژه و تمام محور به سند حسابداری افتتاحیه",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Same pattern as the other repair jobs, with the local named frm instead of form.
        var frm = new FrmBackRecoveryTarazeh(ContextGuid, 33);
        frm.ShowInTaskbar = false;
        frm.ShowDialog(this);
    }

    private async void btn34_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگردانی عدم لحاظ مانده مبدا و مقصد",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 34);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn35_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"حذف تگ تمام شرح اسناد و آنالیز آن",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 35);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn36_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"اصلاح کد حساب هاو مولفه های مدل توسعه بر اساس کدینگ استاندارد سارا ",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Codes 36 and 37 both rework account codes and development model components. Only the
        // number tells them apart, so they must not be swapped.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 36);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn37_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"اصلاح کد حساب هاو مولفه های مدل توسعه  بر اساس استاندار سارا ورژن 1.0.4.2 ",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 37);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn38_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگرداندن مقدار حدی به برداشت صندوق",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Code 38 restores a cash withdrawal limit setting.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 38);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn39_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بازگرداندن لیست حساب مربوط به کسب و کار در تنظیمات حساب ",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 39);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn40_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"اصلاح نام کاربران ایجاد کننده و ویرایش کننده اسناد  ",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Codes 40 and 41 correct user and permission data rather than accounting documents.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 40);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn41_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"اصلاح حداقل سطح دسترسی مورد نظر در گروه ها ",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 41);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn42_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"اصلاح کد حساب های سیستم های مشتریان ",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 42);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn43_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"افزودن لیست حساب های مربوط به پیامک",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 43);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn44_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"بروزرسائی آنالیز قیمت تمام شده در بهای تمام شده و حسابداری",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        var form = new FrmBackRecoveryTarazeh(ContextGuid, 44);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }

    private async void btn45_OnClick(object sender, EventArgs e)
    {
        var back = await Access.Call($"تعدیل سند ایجاد شده عملیات جابجایی پول",
               async () =>
               {
                   await Access.CheckPermission(MenuItems.MoghayeratTanzimateKhataha, Subsystems.Accounting, ContextGuid);
                   return ActionResult.Success;
               });

        if (!back.IsSuccess)
        {
            Log.Error($"{back.Title} : {back.Msg}");
            MessageBox.Show($"{back.Title}\r\n{back.Msg}", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Code 45 is the highest code sent to FrmBackRecoveryTarazeh from this screen.
        var form = new FrmBackRecoveryTarazeh(ContextGuid, 45);
        form.ShowInTaskbar = false;
        form.ShowDialog(this);
    }
#endif
}
