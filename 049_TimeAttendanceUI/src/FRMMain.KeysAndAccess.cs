/*
 * Turns key presses on the main form into ribbon commands, and sets which ribbon buttons are
 * enabled for the signed-in user. FRMMain_KeyDown has three groups of shortcuts. Letter keys open
 * a screen from any tab. F1 to F6 switch ribbon tabs. Digit keys run a different button depending
 * on which tab is selected. Most shortcuts check the target button's Enabled flag first, so they
 * follow the permissions only as far as InitAccessLevel has already copied them from
 * UserAttendance.SelectedUser.AccessLevelMerg. BtnRPTsaz_X_Click serves generated report buttons:
 * it reads a report id from the clicked button's name and opens a filter form for that report.
 */
using FormCustom.Cache;
using FormCustom.Forms;
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using DevComponents.DotNetBar;
using FormCustom.Froms.LkManage;
using TimeAttendanceDAL.Dal.Reports;
using TimeAttendanceDAL.Dal.User;
using FormCustom;


namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        /// <summary>
        /// Because this is an async void event handler, an exception cannot reach the caller. The
        /// try/catch therefore logs every failure here, including failures after the await.
        /// e.KeyCode does not include modifier keys, so Ctrl+G, Shift+G and plain G all take the
        /// same branch.
        /// </summary>
        private async void FRMMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Shortcuts have three kinds of scope. F12 and the letter keys G, P, S, F, T, M,
                // D, L, C, I, Z and V act from any tab. A and B act only on the first tab. Keys 1
                // to 9 and NumPad 1 to 9 look up their target from the selected ribbon tab.
                switch (e.KeyCode)
                {
                    case Keys.F12:
                        // Handled is set before the Enabled check. The key is therefore consumed
                        // even when the button is disabled and nothing runs.
                        e.Handled = true;
                        // FrmCalc is created for the current ContextGuid and shown asynchronously.
                        // The method waits until the calculator closes and then disposes it. If
                        // ShowAsync throws, Dispose is skipped and the catch block logs the
                        // exception.
                        FrmCalc frmc = new FrmCalc(ContextGuid);
                        await frmc.ShowAsync(this);
                        frmc.Dispose();
                        break;
                    case Keys.G:
                        e.Handled = true;
                        // The keyboard path honours permissions only through this Enabled flag,
                        // which InitAccessLevel sets. This is the same button the A key reaches,
                        // but G works from every tab.
                        if (BtnGharardad.Enabled)
                            BtnGharardad_Click(sender, e);
                        break;
                    case Keys.P:
                        e.Handled = true;
                        if (BtnPersonel.Enabled)
                            BtnPersonel_Click(sender, e);
                        break;
                    case Keys.S:
                        e.Handled = true;
                        if (BtnShift.Enabled)
                            BtnShift_Click(sender, e);
                        break;
                    case Keys.F:
                        e.Handled = true;
                        if (BtnSFishD.Enabled)
                            BtnSFishD_Click(sender, e);
                        break;
                    case Keys.T:
                        e.Handled = true;
                        if (BtnRptTaradodFull.Enabled)
                            RptTaradodFull_Click(sender, e);
                        break;
                    case Keys.M:
                        e.Handled = true;
                        if (BtnMorakhasi.Enabled)
                            BtnMorakhasi_Click(sender, e);
                        break;
                    case Keys.D:
                        e.Handled = true;
                        if (BtnDevice.Enabled)
                            BtnDevice_Click(sender, e);
                        break;
                    case Keys.L:
                        e.Handled = true;
                        if (BtnFishes.Enabled)
                            BtnFishes_Click(sender, e);
                        break;
                    case Keys.C:
                        e.Handled = true;
                        if (BtnHoliday.Enabled)
                            BtnHoliday_Click(sender, e);
                        break;
                    case Keys.I:
                        e.Handled = true;
                        Btnsoftware_Click(sender, e);
                        break;
                    case Keys.Z:
                        e.Handled = true;
                        BtnSetting_Click(sender, e);
                        break;
                    case Keys.V:
                        e.Handled = true;
                        if (BtnRptPersonsOneDay.Enabled)
                            BtnRptPersonsOneDay_Click(sender, e);
                        break;
                    // F1 to F6 only change the selected ribbon tab. That tab then decides which
                    // command each digit key runs.
                    case Keys.F1:
                        e.Handled = true;
                        ribbonTabItem1.Select();
                        break;
                    case Keys.F2:
                        e.Handled = true;
                        ribbonTabItem2.Select();
                        break;
                    case Keys.F3:
                        e.Handled = true;
                        ribbonTabItem3.Select();
                        break;
                    case Keys.F4:
                        e.Handled = true;
                        ribbonTabItem4.Select();
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        ribbonTabItem5.Select();
                        break;
                    case Keys.F6:
                        e.Handled = true;
                        ribbonTabItem6.Select();
                        break;
                    // The top-row digit and its NumPad twin share one case, so both run the same
                    // command.
                    case Keys.D1:
                    case Keys.NumPad1:
                        e.Handled = true;
                        // The active tab is identified by comparing its Text with each tab's Text
                        // in order, first to sixth. The first match wins. Example: after F3
                        // selects the third tab, pressing 1 fails the first two comparisons,
                        // matches the third, and calls BtnSFishD_Click if BtnSFishD is enabled.
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BTNUsers.Enabled)
                                BTNUsers_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem2.Text)
                        {
                            // BtnRptTaradodFull is also reachable with T from any tab. On this tab
                            // the digit 1 reaches it too.
                            if (BtnRptTaradodFull.Enabled)
                                RptTaradodFull_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                        {
                            if (BtnSFishD.Enabled)
                                BtnSFishD_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem4.Text)
                        {
                            if (BtnRPTsaz.Enabled)
                                BtnRPTsaz_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnReadData_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem6.Text)
                            Btnsoftware_Click(sender, e);
                        break;
                    case Keys.D2:
                    case Keys.NumPad2:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            // Pressing 2 on the first tab reaches the same device screen as D.
                            // Both paths check BtnDevice.Enabled.
                            if (BtnDevice.Enabled)
                                BtnDevice_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem2.Text)
                        {
                            if (BtnRptPersonsOneDay.Enabled)
                                BtnRptPersonsOneDay_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                        {
                            if (BtnFishes.Enabled)
                                BtnFishes_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem4.Text)
                        {
                            // Pressing 2 on the fourth tab runs BtnRptAllTaradod, gated by the
                            // RptTaradodAllPersonnel flag set in InitAccessLevel.
                            if (BtnRptAllTaradod.Enabled)
                                BtnRptAllTaradod_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnPass_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem6.Text)
                            Btnactivation_Click(sender, e);
                        break;
                    case Keys.D3:
                    case Keys.NumPad3:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BtnCompany.Enabled)
                                BtnCompany_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem2.Text)
                        {
                            if (BtnRptPersonsOneMounth.Enabled)
                                BtnRptPersonsOneMounth_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                        {
                            if (BtnSHesab.Enabled)
                                BtnSHesab_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem4.Text)
                            BtnRptNotify_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnSetting_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem6.Text)
                            BtnAboutUs_Click(sender, e);
                        break;
                    case Keys.D4:
                    case Keys.NumPad4:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BtnHoliday.Enabled)
                                BtnHoliday_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem2.Text)
                        {
                            if (BtnMorakhasi.Enabled)
                                BtnMorakhasi_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                        {
                            if (BtnAgreedDeduction.Enabled)
                                BtnAgreedDeduction_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem4.Text)
                            BtnVacations_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnBazsazi_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem6.Text)
                            BtnCallUs_Click(sender, e);
                        break;
                    case Keys.D5:
                    case Keys.NumPad5:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BtnShift.Enabled)
                                BtnShift_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem2.Text)
                        {
                            if (BtnTypeTaradod.Enabled)
                                BtnTypeTaradod_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                            BtnMaliyat_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem4.Text)
                            BtnTajmiVacations_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnBackup_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem6.Text)
                            BtnTutorialVideo_Click(sender, e);
                        break;
                    // Digit 6 maps to the first five tabs only. On the sixth tab the key is marked
                    // handled and nothing runs.
                    case Keys.D6:
                    case Keys.NumPad6:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BtnProgrammableShift.Enabled)
                                BtnProgrammableShift_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem2.Text)
                        {
                            if (BtnRptMorakhasi.Enabled)
                                BtnRptMorakhasi_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                        {
                            if (BtnListBimeh.Enabled)
                                BtnListBimeh_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem4.Text)
                            BtnEndedGharardad_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnRestore_Click(sender, e);
                        break;
                    // Digit 7 acts only on the first, third and fifth tabs. Digit 8 acts on the
                    // first and fifth, and digit 9 also on the first and fifth. On the other tabs
                    // these keys are swallowed with no action.
                    case Keys.D7:
                    case Keys.NumPad7:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BtnDefMorakhsi.Enabled)
                                BtnDefMorakhsi_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem3.Text)
                            BtnCheckOut_Click(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnCalc_Click(sender, e);
                        break;
                    case Keys.D8:
                    case Keys.NumPad8:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                        {
                            if (BtnPersonel.Enabled)
                                BtnPersonel_Click(sender, e);
                        }
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                            BtnManagment_Click(sender, e);
                        break;
                    case Keys.D9:
                    case Keys.NumPad9:
                        e.Handled = true;
                        // Pressing 9 on the first tab calls BtnListM_Click_1 with no Enabled
                        // check. On the fifth tab it opens the user log only if BtnLogUser is
                        // enabled.
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text)
                            BtnListM_Click_1(sender, e);
                        else if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem5.Text)
                        {
                            if (BtnLogUser.Enabled)
                                BtnLogUser_Click(sender, e);
                        }
                        break;
                    // A and B need two conditions together: the first tab must be selected and the
                    // button must be enabled. On any other tab they do nothing except mark the key
                    // handled.
                    case Keys.A:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text && BtnGharardad.Enabled)
                            BtnGharardad_Click(sender, e);
                        break;
                    case Keys.B:
                        e.Handled = true;
                        if (ribbonControl1.SelectedRibbonTabItem.Text == ribbonTabItem1.Text && BtnBaseYearsSalary.Enabled)
                            BtnBaseYearsSalary_Click(sender, e);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure in a shortcut, including one thrown while awaiting the calculator,
                // is logged here and not shown to the user.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Copies each permission flag from the selected user's merged access level into the
        /// Enabled property of a ribbon button. FRMMain_KeyDown relies on those flags to gate most
        /// shortcuts. Several buttons share one flag: Vacation.VacationMain drives four buttons,
        /// and BillPrice.BillPriceMain drives three. If any property access throws, for example
        /// because SelectedUser is null, the remaining assignments are skipped. Those buttons keep
        /// whatever Enabled state they had before.
        /// </summary>
        private void InitAccessLevel()
        {
            try
            {
                ///قرارداد ها
                BtnGharardad.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadMain;
                // BtnMorakhasiSaati, BtnMorakhasi, BtnRptMorakhasi and BtnDefMorakhsi all follow
                // VacationMain. BtnHoliday uses the separate VacationHolidays flag.
                BtnMorakhasiSaati.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                BtnMorakhasi.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                BtnRptMorakhasi.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                BtnRptPersonsOneDay.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnelOnADay;
                BtnRptPersonsOneMounth.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportAmarPersonnel;
                BtnRptTaradodFull.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnel;
                BTNUsers.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersMain;
                BtnCompany.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Company.CompanyMain;
                // BtnFishes, BtnSFishM and BtnSFishD switch on and off together with
                // BillPriceMain.
                BtnFishes.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.BillPrice.BillPriceMain;
                BtnSFishM.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.BillPrice.BillPriceMain;
                BtnSFishD.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.BillPrice.BillPriceMain;
                BtnRPTsaz.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Reports.ReportsGozareshSazPoya;
                BtnDefMorakhsi.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain;
                BtnSHesab.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Accounting.AccountingMain;
                BtnHoliday.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationHolidays;
                BtnTypeTaradod.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodFunctionKeys;
                BtnProgrammableShift.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftProgrammable;
                BtnShift.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftMain;
                BtnPersonel.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Personnel.PersonnelMain;
                BtnBaseYearsSalary.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.BaseYearsSalary.BaseYearsSalaryMain;
                BtnLogUser.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersReportLogs;
                BtnRptAllTaradod.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Taradod.RptTaradodAllPersonnel;
                BtnDevice.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Device.DeviceMain;
                BtnAgreedDeduction.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.AgreedDeduction.AgreedDeductionMain;
                btnTaxTable.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.TaxTable.TaxtableMain;
                BtnListBimeh.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Insurance.InsuranceMain;
                // GetTypeSoftware returns a result wrapper holding a HozoorPackage. Here only its
                // HasError flag is used. The package value is not read in this method.
                ReturnedSaveFuncInfoWithValue<HozoorPackage> info = UserAttendance.SelectedUser.AccessLevelMerg.GetTypeSoftware();
                // When the wrapper reports an error, Utility.Show receives it along with the
                // current ContextGuid. The button flags set above stay as they are.
                if (info.HasError)
                    TimeAttendanceDAL.Utility.Utility.Show(info, ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared click handler for the generated report buttons. The report id comes from the
        /// clicked button's Name, not from a stored field. The handler loads the matching RPTGen
        /// and opens a ReportProducer filter form for it.
        /// </summary>
        private async void BtnRPTsaz_X_Click(object sender,EventArgs e)
        {
            try
            {
                // The cast requires the sender to be a DotNetBar ButtonItem. Any other sender
                // raises an InvalidCastException, which the catch block logs.
                ButtonItem btn = (ButtonItem)sender;
                // The button's Name goes through TextManager.Instance.RemoveNoNumbers with an
                // empty replacement, and the result is parsed as an int. If parsing fails,
                // TryParse leaves id at 0. Example: if the text that comes back is "12", id
                // becomes 12 and report 12 is loaded.
                int.TryParse(TextManager.Instance.RemoveNoNumbers(btn.Name, ""), out int id);
                // A zero or negative id, including a failed parse, ends the handler before any
                // report lookup or form is created.
                if (id <= 0)
                    return;

                // RPTGen.GetAsync loads the report definition for this id in the current
                // ContextGuid. The definition is passed to the filter form together with the
                // form's _font.
                RPTGen rptGen = await RPTGen.GetAsync(ContextGuid, id);
                ReportProducer.FrmFilter frm = new ReportProducer.FrmFilter(ContextGuid, rptGen, _font);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                    frm.Dispose();
            }
            catch (Exception ex)
            {
                // Load or display failures are logged rather than shown, so a click that fails
                // leaves the user with no form.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
