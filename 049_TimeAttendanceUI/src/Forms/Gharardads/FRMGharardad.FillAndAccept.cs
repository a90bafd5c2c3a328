using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.Entities.WebErrorLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Validators;
using FormCustom;

namespace TimeAttendanceUI.Forms.Gharardads;
public partial class FrmGharardad : FormExtention
{
    /// <summary>
    /// Attaches or detaches the handlers that recalculate the form, so values can be filled in code
    /// without triggering recalculation. Each handler is added once per call, so calling with true
    /// twice fires it twice.
    /// </summary>
    private void SetEvents(bool enableEvents = true)
    {
        try
        {
            if (enableEvents)
            {
                TXTStartDate.TextChanged += TXTStartAndEndDate_TextChanged;
                TxtEndDate.TextChanged += TXTStartAndEndDate_TextChanged;
                CmbSalaryType.SelectedIndexChanged += CmbSalaryType_SelectedIndexChanged;
                ChbMaskan.CheckedChanged += ChBxChild_CheckedChanged;
                chBxKLhoarBar.CheckedChanged += ChBxChild_CheckedChanged;
                chBxChild.CheckedChanged += ChBxChild_CheckedChanged;
                CmbMariage.SelectedIndexChanged += CmbMariage_SelectedIndexChanged;
                TxtSalary.TextChanged += TxtSalary_TextChanged;
                NumberCountChild.ValueChanged += NumberCountChild_ValueChanged;
                // The group combo and the years text share one handler, so either change
                // recomputes the same result.
                cmbGroupSanavat.SelectedIndexChanged += TxtSanavat_TextChanged;
                TxtSanavat.TextChanged += TxtSanavat_TextChanged;
                chbxTaxOption.CheckedChanged += ChBxChild_CheckedChanged;
                rbNotInsurance.CheckedChanged += ChBxChild_CheckedChanged;
                rbLeastLawLabor.CheckedChanged += ChBxChild_CheckedChanged;
                rbPayloadCalculations.CheckedChanged += ChBxChild_CheckedChanged;
            }
            else
            {
                TXTStartDate.TextChanged -= TXTStartAndEndDate_TextChanged;
                TxtEndDate.TextChanged -= TXTStartAndEndDate_TextChanged;
                CmbSalaryType.SelectedIndexChanged -= CmbSalaryType_SelectedIndexChanged;
                ChbMaskan.CheckedChanged -= ChBxChild_CheckedChanged;
                chBxKLhoarBar.CheckedChanged -= ChBxChild_CheckedChanged;
                chBxChild.CheckedChanged -= ChBxChild_CheckedChanged;
                CmbMariage.SelectedIndexChanged -= CmbMariage_SelectedIndexChanged;
                TxtSalary.TextChanged -= TxtSalary_TextChanged;
                NumberCountChild.ValueChanged -= NumberCountChild_ValueChanged;
                cmbGroupSanavat.SelectedIndexChanged -= TxtSanavat_TextChanged;
                TxtSanavat.TextChanged -= TxtSanavat_TextChanged;
                chbxTaxOption.CheckedChanged -= ChBxChild_CheckedChanged;
                rbNotInsurance.CheckedChanged -= ChBxChild_CheckedChanged;
                rbLeastLawLabor.CheckedChanged -= ChBxChild_CheckedChanged;
                rbPayloadCalculations.CheckedChanged -= ChBxChild_CheckedChanged;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

#if OTHER_VERSION // another version's fill (ClsGharardad, ClsPerson, controls the designer lacks); FRMGharardad.DefaultVoucher.cs's fills from GharardadNew and Person
    async Task FillFormAsync(CancellationToken token)
    {
        _shiftBasedOnSalaryType = 0;
        _gharardadStatusBasedOnSalaryType = 0;
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            bool isNew = ObjId == 0;

            // Only the shift load's outcome is collected in ret; the other loaders log their own
            // failures and return nothing.
            ret.AddReturnedValue(await LoadDataShiftAsync(token));
            // Both lists must be bound before any SelectedValue is assigned below, or the
            // assignment has nothing to match.
            await LoadDataGharardadStatusAsync(token);
            
            if (isNew)
            {


                if (_clsGharardad.PersonId != 0) _clsPerson = await ClsPerson.LoadPersonByIdAsync(ContextGuid, _clsGharardad.PersonId, null, token);

                // A missing person gets shift 100 so the shift default and the status fallback
                // below always have a value.
                _clsPerson ??= new ClsPerson() { ShiftId = 100 };
                // A person with ShiftId 0 is treated the same as a missing person and falls back
                // to 100.
                _shiftBasedOnSalaryType = _clsPerson.ShiftId != 0 ? _clsPerson.ShiftId : (short)100;
                // Defaults are keyed by the contract's current SalaryType, and are applied before
                // SetFirstData so the person's values are set after them.
                ContractDefault contractDefault = await ClsGharardad.LoadGharardadDefaultValueBasedOnSaleryTypeAsync(ContextGuid, _clsGharardad.SalaryType, token);
                _clsGharardad.SetDataFromDefaultValueBasedOnSaleryType(contractDefault);
                _clsGharardad.SetFirstData(_clsPerson);
            }
            else
            {
                _clsGharardad = await ClsGharardad.SelectDataByIdAsync(ContextGuid, ObjId, _clsPerson);
            }

            // A stored status wins; a status of 0 falls back to the person's shift, which is
            // itself 0 when editing, since _shiftBasedOnSalaryType is only set for a new contract.
            _gharardadStatusBasedOnSalaryType = _clsGharardad.GharardadStatus != 0 ? _clsGharardad.GharardadStatus : _shiftBasedOnSalaryType;

            numberCod.Text = _clsGharardad.No;
            // Lookup combos are loaded after the contract is known but before values are written
            // into controls.
            await LoadDataGroupSanavatAsync(token);
            await LoadDataBankAsync(token);
            await LoadDataRecruitmentStAsync(token);
            await LoadDataRecruitmentTypeAsync(token);
            await LoadDataPlaceAsync(token);
            await LoadDataPartAsync(token);
            await LoadDataBankTypeAsync(token);
            if (isNew) LoadPersonData();

            TXTDateRegister.Text = PacketParser.Utilities.MiladiToCalendar(_clsGharardad.DateM);
            ChbMaskan.Checked = _clsGharardad.IsWorker;
            dateCheckout.Text = PacketParser.Utilities.MiladiToCalendar(_clsGharardad.CheckoutDateM);

            TxtEndDate.Text = PacketParser.Utilities.MiladiToCalendar(_clsGharardad.DateFinishM);

            // Setting SelectedValue on a combo whose list failed to load leaves it unselected
            // rather than throwing.
            CmbCompany.SelectedValue = _clsGharardad.CompanyId;

            CmbGharardadStatus.SelectedValue = _clsGharardad.GharardadStatus;

            TXTStartDate.Text = PacketParser.Utilities.MiladiToCalendar(_clsGharardad.DateStartM);

            // Setting the salary type can raise CmbSalaryType_SelectedIndexChanged if events are
            // already attached; SetEvents(false) detaches it.
            CmbSalaryType.SelectedValue = _clsGharardad.SalaryType;

            // Saved and remaining leave are shown as whole days; any fraction is dropped on
            // display, though GetData reads them back with three decimals.
            double leaveSaved = Math.Floor(_clsGharardad.LeaveSaved);
            double leave = Math.Floor(_clsGharardad.LeaveDays);
            short minutes = _clsGharardad.LeaveMinutes;
            // LeaveMinutes is split into hours and remainder, e.g. 135 minutes shows as 2 hours
            // and 15 minutes.
            short houres = (short)(minutes / 60);
            minutes -= (short)(houres * 60);

            TxtCodePerson.Text = _clsPerson.No;
            TxtFullName.Text = _clsPerson.Family;
            numberCod.Text = _clsGharardad.No;
            numberTanzim.Text = string.Empty;
            CmbMariage.SelectedItem = _clsGharardad.Married ? CmbMarried : CmbSingle;
            ChbMaskan.Checked = _clsGharardad.IsWorker;

            TxtShiftWork.Text = string.Empty;

            TXTDateRegister.Text = PacketParser.Utilities.MiladiToCalendar(_clsGharardad.DateM);
            TxtPeyvast.Text = _clsGharardad.Peyvast;
            TxtDesc.Text = _clsGharardad.Description;
            TxtLeaveDays.Text = leave.ToString();
            TxtLeaveSaved.Text = leaveSaved.ToString();
            TxtLeavHoures.Text = houres.ToString();
            TxtLeavMinutes.Text = minutes.ToString();
            TxtBankNo.Text = _clsGharardad.BankNo;
            TxtShabaNo.Text = _clsGharardad.ShabaNo;

            TXTStartDate.Text = PacketParser.Utilities.MiladiToCalendar(_clsGharardad.DateStartM);
            TxtCodePerson.Text = _clsPerson.No;
            TxtFullName.Text = _clsPerson.Family;
            TxtLeaveDays.Text = leave.ToString();

            TxtSalary.Value = _clsGharardad.SalaryPrice;
            TxtSanavat.Text = _clsGharardad.Sanavat.ToString();

            // Runs the checkout date check for its own side effects; the returned answer is not
            // used here.
            DialogResult response = CheckoutDateLogic(_clsGharardad.CheckoutDateM);

        }
        catch (Exception ex)
        {
            ret.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex, string.Empty);
        }
    }
#endif

    private void LoadPersonData()
    {
        try
        {
            if (_clsPerson == null) return;
            lblname.Text = _clsPerson.FullName;
            // When Jensiat is 2 the recruitment status is cleared and locked, so GetData stores
            // the conversion of a null selection for it.
            if (_clsPerson.Jensiat == 2)
            {
                CmbRecruitmentST.SelectedItem = null;
                CmbRecruitmentST.Enabled = false;
                BtnMoreRecruitmentST.Enabled = false;
                BtnDelRecruitmentST.Enabled = false;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task<ReturnedSaveFuncInfo> LoadDataShiftAsync(CancellationToken token)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            string balanshift = "بدون شیفت";
            // The translated caption is used when present; otherwise the built-in text is passed
            // as the no-shift entry.
            if (trDictionary.TryGetValue("[بدون شیفت]", out string? s1)) balanshift = s1;

            List<Shifts> lstShifts = await Shifts.SelectAllAsync(ContextGuid, true, PackageEnumType.GharardadShift, balanshift, token);
            var typePackage = UserAttendance.SelectedUser.AccessLevelMerg.GetTypeSoftware();
            ret.AddReturnedValue(typePackage);

            // The Lite package hides attendance-type shifts from the list.
            if (typePackage.value == HozoorPackage.Lite)
            {
                lstShifts = lstShifts.Where(q => q.PackageType != PackageEnumType.Attendance).ToList();
            }

            CmbShift.DataSource = lstShifts;
            // Selecting 0 picks the placeholder entry whose value is 0, when the list contains
            // one.
            CmbShift.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            ret.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
        return ret;
    }
    async Task LoadDataGharardadStatusAsync(CancellationToken token)
    {
        try
        {
            List<GharardadStatus> lstGharardadStatus = await GharardadStatus.SelectAllAsync(ContextGuid, token);
            CmbGharardadStatus.DataSource = lstGharardadStatus;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataGroupSanavatAsync(CancellationToken token)
    {
        try
        {
            string gsanavatM = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) gsanavatM = s1;

            List<GroupSanavat> lstGSanavat = await GroupSanavat.SelectAllAsync(ContextGuid, gsanavatM, token);
            cmbGroupSanavat.DataSource = lstGSanavat;
            cmbGroupSanavat.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataBankAsync(CancellationToken token)
    {
        try
        {
            string bankRName = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) bankRName = s1;

            List<Bank> lstBanks = await Bank.SelectAllAsync(ContextGuid, bankRName, token);
            CmbBank.DataSource = lstBanks;
            CmbBank.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataRecruitmentStAsync(CancellationToken token)
    {
        try
        {
            string pk_se_stM = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) pk_se_stM = s1;

            List<Per_Khedmat> lstPerKhedmat = await Per_Khedmat.SelectAllAsync(ContextGuid, pk_se_stM, token);
            CmbRecruitmentST.DataSource = lstPerKhedmat;
            CmbRecruitmentST.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataRecruitmentTypeAsync(CancellationToken token)
    {
        try
        {
            string pk_te_stM = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) pk_te_stM = s1;

            List<Per_Typeestekhdam> lstPerTypeEstekhdam = await Per_Typeestekhdam.SelectAllAsync(ContextGuid, pk_te_stM, token);
            CmbRecruitmentType.DataSource = lstPerTypeEstekhdam;
            CmbRecruitmentType.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataPlaceAsync(CancellationToken token)
    {
        try
        {
            string pk_mk_stM = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) pk_mk_stM = s1;

            List<Per_KhedmatPlace> lstPerKhedmatPlace = await Per_KhedmatPlace.SelectAllAsync(ContextGuid, pk_mk_stM, token);
            CmbPlace.DataSource = lstPerKhedmatPlace;
            CmbPlace.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataPartAsync(CancellationToken token)
    {
        try
        {
            string partM = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) partM = s1;

            List<Per_Part> lstPerPart = await Per_Part.SelectAllAsync(ContextGuid, partM, token);
            CmbPart.DataSource = lstPerPart;
            CmbPart.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    async Task LoadDataBankTypeAsync(CancellationToken token)
    {
        try
        {
            string bankTypeM = "نامشخص";
            if (trDictionary.TryGetValue("[نامشخص]", out string? s1)) bankTypeM = s1;

            List<BankHesabType> lstBankType = await BankHesabType.SelectAllAsync(ContextGuid, bankTypeM, token);
            CmbBankType.DataSource = lstBankType;
            CmbBankType.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        try
        {
            base.OnLoad(e);
            // The translation dictionary is filled on a background task without waiting, so
            // loaders that run before it finishes use their built-in captions.
            _ = Task.Run(SetTrDictionary);
            TabControlExt = tabControl1;

            // The shared toolbar buttons of the base form are routed to this form's handlers.
            OK_Click += BtnAccept_click;
            Insert_Click += BTNADDMazaya_Click;
            Edit_Click += BTNEdit_Click;
            Other_Click += BTNAddKosorat_Click;
            Delete_Click += BTNDelete_Click;
            tabControl1.SelectedTabIndex = 0;
            TxtcodePerson.Focus();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }


    async void BtnAccept_click(object sender, EventArgs e)
    {
        try
        {
            // Cancels any validation or recalculation still running, so only the latest request
            // continues.
            _changeToken?.Cancel();
            _changeToken = new System.Threading.CancellationTokenSource();
            System.Threading.CancellationToken token = _changeToken.Token;

            GetData();
            string contextGuid = base.ContextGuid;
            DialogResult msg;
            // Reads the controls into the contract first, because validation checks the object and
            // not the controls.
            ReturnedSaveFuncInfo resulte = await _clsGharardad.CheckValidationAsync(token);
            msg = CheckValidation.Validtor(contextGuid, resulte, true);

            // Cancel closes without saving; Yes and Ignore proceed; any other answer leaves the
            // form open for correction.
            switch (msg)
            {
                case DialogResult.Cancel:
                    DialogResult = DialogResult.Cancel;
                    ResetControlChanged();
                    Close();
                    break;
                case DialogResult.Yes:
                case DialogResult.Ignore:
                    // A temporary contract is handed back to the caller with OK and is not saved
                    // here.
                    if (_clsGharardad.IsTemp) DialogResult = DialogResult.OK;
                    else
                    {
                        if (await _clsGharardad.SaveAsync(token: token)) DialogResult = DialogResult.OK;
                        else DialogResult = DialogResult.Cancel;
                    }
                    // Changes are reset before Close so the form does not ask about unsaved edits.
                    ResetControlChanged();
                    Close();
                    break;

            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    /// <summary>
    /// Copies every control into _clsGharardad. The first failure stops the copy, so later fields
    /// keep their previous values; lineNo identifies that step in the log.
    /// </summary>
    private void GetData()
    {
        int lineNo = 0;
        try
        {
            lineNo = 1;
            _clsGharardad.No = PacketParser.Text.FixString(numberCod.Text);


            lineNo = 2;
            _clsGharardad.DateM = PacketParser.Utilities.CalendarToMiladi(TXTDateRegister.Text);

            lineNo = 3;
            _clsGharardad.DateFinishM = PacketParser.Utilities.CalendarToMiladi(TxtEndDate.Text);

            lineNo = 4;
            _clsGharardad.DateStartM = PacketParser.Utilities.CalendarToMiladi(TXTStartDate.Text);

          
            lineNo = 5;
            if (_clsPerson != null) _clsGharardad.PersonId = _clsPerson.Id;
            lineNo = 6;
            // Only a non-null selection overwrites the stored value; Int16.Parse throws when the
            // value is not a short.
            if (CmbCompany.SelectedValue != null) _clsGharardad.CompanyId = Int16.Parse(CmbCompany.SelectedValue.ToString());
            if (CmbGharardadStatus.SelectedValue != null) _clsGharardad.GharardadStatus = Int16.Parse(CmbGharardadStatus.SelectedValue.ToString());
            lineNo = 7;
            if (CmbShift.SelectedValue != null) _clsGharardad.ShiftId = Int16.Parse(CmbShift.SelectedValue.ToString());
        
            lineNo = 8;
            _clsGharardad.Peyvast = TxtPeyvast.Text.FixString();
         
            lineNo = 9;
            _clsGharardad.Description = TxtDesc.Text.FixString();
          
            lineNo = 10;
            // Convert.ToInt16 gives 0 for a null selection instead of throwing.
            _clsGharardad.SalaryType = Convert.ToInt16(CmbSalaryType.SelectedValue);


            lineNo = 23;
            // Salary goes through SetSalaryPrice rather than a direct assignment.
            _clsGharardad.SetSalaryPrice(TxtSalary.Text.ParseToDecimal());

            lineNo = 24;
            _clsGharardad.Sanavat = TxtSanavat.Text.ParseToShort();

            lineNo = 25;
            _clsGharardad.GroupSanavat = Convert.ToInt16(cmbGroupSanavat.SelectedValue);

            lineNo = 26;
            // Married is true only when the married item itself is selected.
            _clsGharardad.Married = (CmbMariage.SelectedItem == CmbMarried);
            lineNo = 27;
            _clsGharardad.IsMotahel = ChbHaghTaahol.Checked;
            lineNo = 28;
            _clsGharardad.CountChild = (short)NumberCountChild.Value;
           



            lineNo = 29;
            _clsGharardad.PriceNobatKari1 = TxtPriceNobatkari1.Text.ParseToDecimal();
            _clsGharardad.PriceNobatKari2 = TxtPriceNobatkari2.Text.ParseToDecimal();
            _clsGharardad.PriceNobatKari3 = TxtPriceNobatkari3.Text.ParseToDecimal();
            lineNo = 30;
            _clsGharardad.PriceOverTime = TxtPriceOverTime.Text.ParseToDecimal();
            _clsGharardad.PriceOverTime2 = TxtPriceOverTime2.Text.ParseToDecimal();
            _clsGharardad.PriceOverTime3 = TxtPriceOverTime3.Text.ParseToDecimal();
            lineNo = 31;
            _clsGharardad.PriceLeave = TxtPriceLeave.Text.ParseToDecimal();
            lineNo = 32;
            _clsGharardad.PriceNight = TxtPriceNight.Text.ParseToDecimal();
            lineNo = 33;
            _clsGharardad.PriceLowTime = TxtPriceLowTime.Text.ParseToDecimal();
            _clsGharardad.PriceLowTime2 = TxtPriceLowTime2.Text.ParseToDecimal();
            _clsGharardad.PriceLowTime3 = TxtPriceLowTime3.Text.ParseToDecimal();
            lineNo = 34;
            _clsGharardad.PriceHoliday = TxtPriceHoliday.Text.ParseToDecimal();
            _clsGharardad.PriceTatil = TxtPriceTatil.Text.ParseToDecimal();
            _clsGharardad.PriceJarime = TxtPriceJarime.Text.ParseToDecimal();
            lineNo = 35;
            _clsGharardad.PriceAbsent = TxtPriceAbsent.Text.ParseToDecimal();
            _clsGharardad.PriceMission = TxtPriceMission.Text.ParseToDecimal();
            lineNo = 36;
            _clsGharardad.LeaveDays = TxtLeaveDays.Text.ParseToDouble(0, 3);
            _clsGharardad.IsCheckoutVacation = rbCheckoutVacation.Checked;
            lineNo = 37;
            _clsGharardad.LeaveSaved = TxtLeaveSaved.Text.ParseToDouble(0, 3);

            lineNo = 38;
            // Hours and minutes are combined back into one minute count, e.g. 2 and 15 give 135.
            // The cast to short wraps silently if the total passes 32767.
            _clsGharardad.LeaveMinutes = (short)((TxtLeavHoures.Text.ParseToShort() * 60) + TxtLeavMinutes.Text.ParseToShort());

            _clsGharardad.BankId = Convert.ToInt16(CmbBank.SelectedValue);



            
            lineNo = 42;
            _clsGharardad.BankType = Convert.ToInt16(CmbBankType.SelectedValue);
            lineNo = 43;
            _clsGharardad.BankNo = TxtBankNo.Text;
            lineNo = 44;
            _clsGharardad.ShabaNo = TxtShabaNo.Text;




            

            lineNo = 45;
            _clsGharardad.PartId = Convert.ToInt16(CmbPart.SelectedValue);
            lineNo = 46;
            _clsGharardad.RecruitmentSt = Convert.ToInt16(CmbRecruitmentST.SelectedValue);
            lineNo = 47;
            _clsGharardad.RecruitmentType = Convert.ToInt16(CmbRecruitmentType.SelectedValue);
            lineNo = 48;
            _clsGharardad.PlaceId = Convert.ToInt16(CmbPlace.SelectedValue);




            lineNo = 49;
            // Checked applies the tax to the salary; unchecked applies it to the net payment.
            _clsGharardad.TaxOption = chbxTaxOption.Checked ? TaxGharadadEnumType.ApplyToSalary : TaxGharadadEnumType.ApplyToNetPayment;
            lineNo = 50;
            _clsGharardad.ZaribInsuredInsurance = txtInsured.Text.ParseTofloat(0, 3);

            lineNo = 51;
            _clsGharardad.ZaribEmployerInsurance = txtEmployer.Text.ParseTofloat(0, 3);

            lineNo = 52;
            _clsGharardad.ZaribUnemploymentInsurance = txtUnemployment.Text.ParseTofloat(0, 3);

            lineNo = 53;
            // No insurance takes precedence; otherwise the minimum-wage option is checked, and any
            // other choice means actual payments.
            if (rbNotInsurance.Checked)
            {
                _clsGharardad.InsuranceOption = InsuranceGharadadEnumType.NoApplyToSalary;
            }
            else
            {
                lineNo = 54;
                _clsGharardad.InsuranceOption = rbLeastLawLabor.Checked ? InsuranceGharadadEnumType.BaseInsuranceMinimumWage : InsuranceGharadadEnumType.BaseActualPaymentsCenter;

                lineNo = 55;
            }

            lineNo = 56;


        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex, $"line no : {lineNo}");
        }


    }

  
    private async void CmbMariage_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Choosing single clears both allowance boxes; any other choice enables the child
            // fields and sets the marriage allowance.
            if (CmbMariage.SelectedItem == CmbSingle)
            {
                ChbHaghTaahol.Checked = false;
                chBxChild.Checked = false;
            }
            else
            {

                NumberCountChild.Enabled = true;
                ChbHaghTaahol.Checked = true;
                chBxChild.Enabled = true;
             
            }

            // The previous recalculation is cancelled so quick changes do not finish out of order.
            _changeToken?.Cancel();
            _changeToken = new System.Threading.CancellationTokenSource();
            System.Threading.CancellationToken token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

 
}
