/*
 * Holds one detail row of a sanad in memory: a debit or credit amount, one moein link and up to
 * four tafsil links, plus its ordinal and descriptions. UI-facing code properties accept typed
 * codes. Each setter cancels its previous lookup through its own CancellationTokenSource and
 * starts a background task that waits a random delay, resolves the code through MoeinBusiness or
 * TafsilBusiness, and stores the entity and its Guid. Results and descriptions reach the UI
 * through PropertyChanged, which is posted to the UI thread by UiInvokerHolder.Instance.
 * CheckValidation reports missing data before saving, and Dispose raises OnDispose once and then
 * detaches every handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs.Sanad;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using Serilog;
using ISanad_DetBusiness = PacketParser.Entities.ISanad_Det;

namespace EntityCache.Business
{
    /// <summary>
    /// The owning ISanadBusiness is reachable through MasterSanadItem, which is excluded from both
    /// JSON and XML serialization so a row does not serialize its parent.
    /// </summary>
    public class Sanad_DetBusiness : BaseKhazaneDetail, PacketParser.Entities.ISanad_Det
    {
        #region Events

        /// <summary>
        /// Raised by the Debit and Credit setters only when the amount actually changes and a
        /// handler is attached; each raise gets a fresh token after the previous one is cancelled,
        /// so a handler still working on an older change can see cancellation.
        /// </summary>
        public event Func<object, EventArgs, Task> OnSumChanged;
        /// <summary>
        /// Raised once from Dispose(EnSystem, bool), carrying the system that requested disposal.
        /// </summary>
        public event Func<object, DisposedEventArgs, Task> OnDispose;
        /// <summary>
        /// Raised by SetOrdinalChange only when the caller asks for it, with the old ordinal, new
        /// ordinal, row Guid and system.
        /// </summary>
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;
        /// <summary>
        /// Raised only on the UI thread through UiInvokerHolder.Instance; when no invoker is
        /// registered, no notification is sent at all.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        /// <summary>
        /// Set only by this class's Dispose; the IsDisposed property combines it with the base
        /// class flag.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Resolved entities. Code and name properties read from them first and fall back to the
        /// typed text when a slot is unresolved.
        /// </summary>
        private MoeinBusiness _moein;
        private TafsilBusiness _tafsil;
        private TafsilBusiness _tafsil2;
        private TafsilBusiness _tafsil3;
        private TafsilBusiness _tafsil4;
        /// <summary>
        /// System given to the constructor, used for Guid-based tafsil lookups; code-based lookups
        /// from the UI setters always use EnSystem.Accounting instead.
        /// </summary>
        private EnSystem _system;

        #region Cancellation Tokens

        /// <summary>
        /// Each token is replaced on every new request after cancelling the previous one, so only
        /// the most recent lookup or notification for a slot can write its result.
        /// </summary>
        private CancellationTokenSource _sumChangedToken;
        private CancellationTokenSource _fillMoeinToken;
        private CancellationTokenSource _fillTafsilToken;
        private CancellationTokenSource _fillTafsil2Token;
        private CancellationTokenSource _fillTafsil3Token;
        private CancellationTokenSource _fillTafsil4Token;
        /// <summary>
        /// Created eagerly here, while the other sources are created on first use.
        /// </summary>
        private CancellationTokenSource _updateDescToken = new CancellationTokenSource();

        #endregion

        #region Fields

        private decimal _debit;
        private decimal _credit;
        private string _codeTafsilForUi;
        private string _desc;
        private string _codeTafsil2ForUi;
        private string _codeTafsil3ForUi;
        private string _codeTafsil4ForUi;
        private Guid _moeinGuid;
        /// <summary>
        /// Minus one marks a row with no position; the constructor overwrites it with the given
        /// ordinal.
        /// </summary>
        private int _ordinal = -1;
        /// <summary>
        /// Generated at construction; the Guid getter regenerates it if it has been set to
        /// Guid.Empty.
        /// </summary>
        private Guid guid = Guid.NewGuid();

        #endregion Fields

        #region Constructor
        /// <summary>
        /// Stores only identity and context. The moein and tafsil links are empty until
        /// SetMoeinGuidAsync, SetTafsilGuidAsync or the code setters resolve them.
        /// </summary>
        public Sanad_DetBusiness(string contextGuid, EnSystem system, Guid asGuid, Document asType, int ordinal)
        {
            ContextGuid = contextGuid;
            _ordinal = ordinal;
            _system = system;
            AsGuid = asGuid;
            AsType = asType;

        }

        #endregion Constructor

        #region Implementation of ISanad_Det

        #region static & public members of ISanad_DetBusiness Inferface
        [JsonIgnore()]
        [System.Xml.Serialization.XmlIgnore()]
        public ISanadBusiness MasterSanadItem { get; set; }
        /// <summary>
        /// A positive debit reports Bedehkar and everything else, including a zero line, reports
        /// Bestankar.
        /// </summary>
        public override KhazaneType Type => Debit > 0M ? KhazaneType.Bedehkar : KhazaneType.Bestankar;

        /// <summary>
        /// Hides the base Guid with new, so code that reads through a base-class reference gets the
        /// base value. Assigning Guid.Empty makes the next read create and keep a fresh Guid, so
        /// this getter never returns Empty.
        /// </summary>
        public new Guid Guid
        {
            get
            {
                if (guid == Guid.Empty)
                {
                    guid = Guid.NewGuid();
                }
                return guid;
            }
            set { guid = value; }
        }
        /// <summary>
        /// Changed by SetMoeinGuidAsync, or by the code lookup behind CodeMoeinForUi, which sets it
        /// to Guid.Empty when the typed code matches no moein.
        /// </summary>
        public Guid MoeinGuid => _moeinGuid;

        public int Ordinal => _ordinal;

        public SanadDetMetaData MetaData { get; set; }

        private Guid? _tafsilGuid;
        private Guid? _tafsilGuid2;
        private Guid? _tafsilGuid3;
        private Guid? _tafsilGuid4;
        /// <summary>
        /// Do not set it manually use SetTafsilGuidAsync(), it will set description as well  
        /// </summary>
        public Guid? TafsilGuid => _tafsilGuid;

        /// <summary>
        /// The second to fourth tafsil Guids are set through SetTafsil2GuidAsync to
        /// SetTafsil4GuidAsync; unlike the first slot, changing them does not reset the display
        /// description.
        /// </summary>
        public Guid? TafsilGuid2 => _tafsilGuid2;

        public Guid? TafsilGuid3 => _tafsilGuid3;

        public Guid? TafsilGuid4 => _tafsilGuid4;

        /// <summary>
        /// Setting a nonzero debit zeroes the credit. For example, on a row with Credit 500,
        /// setting Debit to 200 leaves Credit 0, Type Bedehkar and one OnSumChanged raise. Setting
        /// Debit to 0 leaves Credit untouched, and repeating the current value raises nothing.
        /// </summary>
        public decimal Debit
        {
            get { return _debit; }
            set
            {
                try
                {
                    // A disposed row silently ignores new amounts.
                    if (IsDisposed)
                        return;

                    var invokeEvent = _debit != value && OnSumChanged != null;
                    _debit = value;
                    if (Debit != 0)
                    {
                        _credit = 0;
                    }

                    if (invokeEvent)
                    {
                        // The previous sum notification is cancelled before the new one starts, so
                        // at most one handler run is current.
                        _sumChangedToken?.Cancel();
                        _sumChangedToken = new CancellationTokenSource();
                        var token = _sumChangedToken.Token;
                        OnSumChanged?.RaiseEvent(this, new EventArgs(), token);
                    }
                }
                catch (Exception ex)
                {
                    // Failures, including those thrown while raising the event, are logged and not
                    // passed to the caller.
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Here the sum token is replaced before the comparison, so even assigning the unchanged
        /// value cancels an in-flight sum handler, although no new event is raised.
        /// </summary>
        public decimal Credit
        {
            get { return _credit; }
            set
            {
                try
                {
                    _sumChangedToken?.Cancel();
                    _sumChangedToken = new CancellationTokenSource();
                    var token = _sumChangedToken.Token;

                    var invokeEvent = _credit != value && OnSumChanged != null;
                    _credit = value;
                    // Only a nonzero credit clears the debit; setting Credit to 0 keeps the
                    // existing debit.
                    if (_credit != 0)
                    {
                        _debit = 0;
                    }

                    if (invokeEvent)
                    {
                        OnSumChanged?.RaiseEvent(this, new EventArgs(), token);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private Guid? _decimalGuid;
        public Guid? DecimalGuid
        {
            get => _decimalGuid;
            // Guid.Empty is stored as null, so the value is either null or a real Guid.
            set => _decimalGuid = value == Guid.Empty ? null : value;
        }

        public decimal Qt { get; set; }
        public Guid MasterGuid { get; set; }
        public Document AsType { get; set; }
        public Guid AsGuid { get; set; }
        /// <summary>
        /// Builds a new tuple on each read from the current AsGuid and AsType.
        /// </summary>
        public Tuple<Guid,Document> AsGuidAsType => new (AsGuid, AsType);
        public string Serial { get; set; }
        /// <summary>Number of the voucher this line is stored under.</summary>
        public int SanadNo { get; set; }
        private string _codeMoeinForUi;
        /// <summary>
        /// The typed text is stored at once, normalized by FixString, with null becoming an empty
        /// string. The moein itself is resolved later in the background.
        /// </summary>
        public string CodeMoeinForUi
        {
            get => _codeMoeinForUi;
            set
            {
                _codeMoeinForUi = value?.FixString() ?? "";

                _fillMoeinToken?.Cancel();
                _fillMoeinToken = new CancellationTokenSource();
                var token = _fillMoeinToken.Token;
                // The task is not awaited, so the setter returns before MoeinGuid and MoeinName
                // change; they update when FillMoeinByCodeAsync finishes and raises
                // PropertyChanged.
                Task.Run(() => FillMoeinByCodeAsync(CodeMoeinForUi?.ParseToLong() ?? 0, token));
            }
        }

        public string CodeTafsilForUi
        {
            // Prefers the resolved tafsil's code over the typed text, so while a new lookup is
            // pending the previous tafsil's code is still shown.
            get => _tafsil?.Code.ToString() ?? _codeTafsilForUi ?? "";
            set
            {
                // Compares the raw incoming value with the stored normalized text; re-entering the
                // same text starts no lookup.
                if (_codeTafsilForUi == value) return;

                _fillTafsilToken?.Cancel();
                _fillTafsilToken = new CancellationTokenSource();
                var token = _fillTafsilToken.Token;
                // Always looks up in EnSystem.Accounting with an empty transaction name. The
                // result goes through SetTafsilGuidAsync, which also clears the cached display
                // description.
                Task.Run(() => UpdateTafsilByCodeAsync((value ?? "").ParseToLong(), EnSystem.Accounting, "", token));

                _codeTafsilForUi = value?.FixString() ?? "";
            }
        }

        public string CodeTafsil2ForUi
        {
            // Same pattern as CodeTafsilForUi for the second slot, finishing in
            // SetTafsil2GuidAsync.
            get => _tafsil2?.Code.ToString() ?? _codeTafsil2ForUi ?? "";
            set
            {
                if (_codeTafsil2ForUi == value) return;

                _fillTafsil2Token?.Cancel();
                _fillTafsil2Token = new CancellationTokenSource();
                var token = _fillTafsil2Token.Token;
                Task.Run(() => UpdateTafsil2ByCodeAsync((value ?? "").ParseToLong(), EnSystem.Accounting, "", token));

                _codeTafsil2ForUi = value?.FixString() ?? "";
            }
        }

        public string CodeTafsil3ForUi
        {
            // Same pattern for the third slot, finishing in SetTafsil3GuidAsync.
            get => _tafsil3?.Code.ToString() ?? _codeTafsil3ForUi ?? "";
            set
            {
                if (_codeTafsil3ForUi == value) return;

                _fillTafsil3Token?.Cancel();
                _fillTafsil3Token = new CancellationTokenSource();
                var token = _fillTafsil3Token.Token;
                Task.Run(() => UpdateTafsil3ByCodeAsync((value ?? "").ParseToLong(), EnSystem.Accounting, "", token));

                _codeTafsil3ForUi = value?.FixString() ?? "";
            }
        }

        public string CodeTafsil4ForUi
        {
            // Same pattern for the fourth slot, finishing in SetTafsil4GuidAsync.
            get => _tafsil4?.Code.ToString() ?? _codeTafsil4ForUi ?? "";
            set
            {
                if (_codeTafsil4ForUi == value) return;

                _fillTafsil4Token?.Cancel();
                _fillTafsil4Token = new CancellationTokenSource();
                var token = _fillTafsil4Token.Token;
                Task.Run(() => UpdateTafsil4ByCodeAsync((value ?? "").ParseToLong(), EnSystem.Accounting, "", token));

                _codeTafsil4ForUi = value?.FixString() ?? "";
            }
        }

        /// <summary>
        /// Zero when no moein has been resolved.
        /// </summary>
        public long CodeMoein => _moein?.Code ?? 0;

        [JsonIgnore()]
		public long CodeTafsil => _tafsil?.Code ?? 0;
		[JsonIgnore()]
		public string TafsilName => _tafsil?.Name ?? "";
        [JsonIgnore()]
        public string Tafsil2Name => _tafsil2?.Name ?? "";
        [JsonIgnore()]
        public string Tafsil3Name => _tafsil3?.Name ?? "";
        [JsonIgnore()]
        public string Tafsil4Name => _tafsil4?.Name ?? "";
        [JsonIgnore()]
		public string MoeinName => _moein?.Name ?? "";

        /// <summary>
        /// Formats with N0, which uses current-culture group separators and no decimals. For
        /// example, 1234567.8 shows as 1,234,568 under an en-US culture. Assigning goes through the
        /// Debit setter, so credit zeroing and OnSumChanged still apply.
        /// </summary>
        public string DebitString
        {
            get => Debit.ToString("N0");
            set => Debit = value.ParseToDecimal();
        }

        public string CreditString
        {
            get => Credit.ToString("N0");
            set => Credit = value.ParseToDecimal();
        }

        public DateTime? DateSarresid { get; set; }
        public string RowDesc { get; set; }
        /// <summary>
        /// The explicit interface member shares storage with RowDesc, so writing either one changes
        /// both.
        /// </summary>
        string PacketParser.Entities.ISanad_Det.Description { get => RowDesc; set => RowDesc = value; }

        /// <summary>
        /// A voucher row is described by its own row description.
        /// </summary>
        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "") => Task.FromResult(RowDesc);

		[JsonIgnore()]
        public long CodeTafsil2 => _tafsil2?.Code ?? 0;
		[JsonIgnore()]
		public long CodeTafsil3 => _tafsil3?.Code ?? 0;
		[JsonIgnore()]
		public long CodeTafsil4 => _tafsil4?.Code ?? 0;
        /// <summary>
        /// Returns the cached text when present. Otherwise it cancels any earlier builder, starts a
        /// new one and returns the current empty value at once; the built text arrives later
        /// through a PropertyChanged for DescriptionForUi.
        /// </summary>
        public override string DescriptionForUi
        {
            get
            {
                if (!string.IsNullOrEmpty(_desc))
                    return _desc;

                _updateDescToken?.Cancel();
                _updateDescToken = new CancellationTokenSource();
                var token = _updateDescToken.Token;
                Task.Run(() => UpdateDescForDisplayAsync(token));

                return _desc;
            }
        }

        /// <summary>
        /// True when either the base class or this class has been disposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Defaults to the local time at construction.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public override FileManagement_Parts Part { get; }
        #endregion of ISanad_DetBusiness
        #endregion implementation of ISanad_Det

        /// <summary>
        /// Builds the display text from the first tafsil only. With no TafsilGuid it returns
        /// without writing _desc, so the text stays empty and every later read of DescriptionForUi
        /// starts another attempt.
        /// </summary>
        async Task UpdateDescForDisplayAsync(CancellationToken token = default)
        {
            try
            {
                if (token.IsCancellationRequested || (TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    return;


                // Looks up by Guid in EnSystem.Accounting, regardless of the system given to the
                // constructor.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, TafsilGuid.Value, "", token);
                if (tafsil == null)
                    _desc = RowDesc;
                else
                {
                    // The setters leave at most one of Debit and Credit nonzero. A row with Debit
                    // 1000 gets the debit text followed by the tafsil name, a positive credit gets
                    // the credit text, and a row with neither falls back to RowDesc.
                    if (Debit > 0)
                        _desc = "انتقال بدهی به " + tafsil.Name + " ";
                    else if (Credit > 0)
                        _desc = "انتقال بستانکاری به " + tafsil.Name + " ";
                    else
                        _desc = RowDesc;

                    // Applies whenever the tafsil was found: a nonempty RowDesc is appended after
                    // a label.
                    if (!string.IsNullOrEmpty(RowDesc))
                        _desc += "شرح سطر: " + RowDesc;
                }

                void ACtion()
                {
                    try
                    {
                        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DescriptionForUi)));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
                // The notification is only posted when someone listens and a UI invoker exists.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(ACtion);
                    UiInvokerHolder.Instance.RunOnUiThread(ACtion);
                }
            }
            catch (OperationCanceledException) { }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Cancellation ends quietly, while other failures are logged and rethrown into the
                // background task started by DescriptionForUi.
                throw;
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so a direct call to this overload does not compile;
        /// overrides reach it with EnSystem.USE_BASE_CLASS.
        /// </summary>
        [Obsolete("pass ensystem", true)]
        public override void Dispose(bool disposing) => Dispose(EnSystem.USE_BASE_CLASS, disposing);
        /// <inheritdoc />
        public void Dispose(EnSystem system) => Dispose(system, disposing: true);

        /// <inheritdoc />
        public void Dispose(EnSystem system, bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // Ordinal notifications are stopped before the OnDispose handlers run.
                OnOrdinalChanged = null;
                
                // Handlers receive a default token, so this raise cannot be cancelled.
                OnDispose?.RaiseEvent(this, new DisposedEventArgs(system), default);

                // Detaching every handler lets subscribers be released once the row is disposed.
                OnDispose = null;
                OnOrdinalChanged = null;
                OnSumChanged = null;

                // Cancel Token
                _sumChangedToken?.Cancel();
                _sumChangedToken?.Dispose();
                _sumChangedToken = null;
                _fillMoeinToken?.Cancel();
                _fillMoeinToken?.Dispose();
                _fillMoeinToken = null;

                base.Dispose(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Collects every error for the row into one ReturnedSaveFuncInfo instead of stopping at
        /// the first, with index used only in the messages. For example, row 3 in Accounting with
        /// both amounts 0, no moein and an empty RowDesc yields three errors naming row 3. Delete
        /// actions skip all three checks, and unexpected exceptions are logged and added to the
        /// result instead of being thrown.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation(EnSystem system, int index, bool isDeleteAction, string tranName)
        {
            using var jaeger = new JaegerMonitor(methodName:"CheckValidation");
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                // Both amounts must not be zero or negative, so Debit -5 with Credit 0 also fails;
                // EnSystem.OpenAccounting skips this check.
                if (Debit <= 0 && Credit <= 0 && system != EnSystem.OpenAccounting && !isDeleteAction)
                    ret.AddError(system, $"ستون بدهکار یا بستانکار در ردیف {index} باید پر شود");

                // Rows whose cache context comes from ENSource.PaySheetBusiness may be saved
                // without a moein.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.PaySheetBusiness &&
                    MoeinGuid == Guid.Empty && !isDeleteAction)
                    ret.AddError(system,
                        $"طرف حساب معین سند در ردیف {index} باید پر شود\r\n" +
                        "شرح سطر:" + RowDesc + "\r\n" +
                        "مبلغ بدهکار:" + DebitString + "\r\n" +
                        "مبلغ بستانکار:" + CreditString + "\r\n" +
                        $"MoeinGuid:{MoeinGuid}\r\n" +
                        $"TafsilGuid:{TafsilGuid}");

                // EnSystem.OpenAccounting also skips the row-description check.
                if (system != EnSystem.OpenAccounting && string.IsNullOrEmpty(RowDesc) && !isDeleteAction)
                    ret.AddError(system,
                        $"شرح سطر سند در ردیف {index} باید پر شود\r\n" +
                        "مبلغ بدهکار:" + DebitString + "\r\n" +
                        "مبلغ بستانکار:" + CreditString + "\r\n" +
                        $"MoeinGuid:{MoeinGuid}\r\n" +
                        $"TafsilGuid:{TafsilGuid}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The random delay of 0 to 499 ms runs before the lookup, so fast typing cancels earlier
        /// tokens and usually only the last keystroke reaches TafsilBusiness. A code that matches
        /// nothing passes null on and clears the slot. Exceptions, including ones rethrown by
        /// SetTafsilGuidAsync, are logged here and stop at this method.
        /// </summary>
        private async Task UpdateTafsilByCodeAsync(long code, EnSystem system, string tranName, CancellationToken token = default)
        {
            try
            {
                await Task.Delay(new Random().Next(500));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, code, tranName, token);

                // Checked again because the row may have been disposed, or a newer code typed,
                // while the lookup was awaited.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                await SetTafsilGuidAsync(tafsil?.Guid, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as UpdateTafsilByCodeAsync, writing into the second slot.
        /// </summary>
        private async Task UpdateTafsil2ByCodeAsync(long code, EnSystem system, string tranName, CancellationToken token = default)
        {
            try
            {
                await Task.Delay(new Random().Next(500));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, code, tranName, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                await SetTafsil2GuidAsync(tafsil?.Guid, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as UpdateTafsilByCodeAsync, writing into the third slot.
        /// </summary>
        private async Task UpdateTafsil3ByCodeAsync(long code, EnSystem system, string tranName, CancellationToken token = default)
        {
            try
            {
                await Task.Delay(new Random().Next(500));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, code, tranName, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                await SetTafsil3GuidAsync(tafsil?.Guid, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as UpdateTafsilByCodeAsync, writing into the fourth slot.
        /// </summary>
        private async Task UpdateTafsil4ByCodeAsync(long code, EnSystem system, string tranName, CancellationToken token = default)
        {
            try
            {
                await Task.Delay(new Random().Next(500));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, code, tranName, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                await SetTafsil4GuidAsync(tafsil?.Guid, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns true only when some pair matches both AsType and AsGuid; a null or empty
        /// sequence gives false.
        /// </summary>
        public bool CheckIsContain(IEnumerable<Tuple<Document, Guid>> sanad)
        {
            if (sanad == null) return false;

            var contains = sanad.Any(p => p.Item1 == AsType && p.Item2 == AsGuid);
            return contains;
        }

        /// <summary>
        /// Captures the handler, then posts the raise to the UI thread. The raise is skipped when
        /// the row is disposed or no UI invoker is registered, and handler exceptions are logged
        /// inside the posted action.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            try
            {
                if (IsDisposed) return;

                var handler = PropertyChanged;
                if (handler != null && PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(new Action(() =>
                    {
                        try
                        {
                            handler.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Help Methods
        /// <summary>
        /// A negative value throws ArgumentException to the caller, and a disposed row ignores the
        /// call. The event is raised even when the ordinal does not change; for example, moving
        /// from 2 to 5 raises old 2, new 5 with this row's Guid.
        /// </summary>
        public void SetOrdinalChange(EnSystem system, int value
            , bool throwOnOrdinalChanged,CancellationToken token = default)
        {
            if (IsDisposed) return;

            if (value < 0)
                throw new ArgumentException($"value({value}) is not valid for SanadDetail.Ordinal");

            var oldValue = _ordinal;
            _ordinal = value;
            if (throwOnOrdinalChanged && _ordinal >= 0 &&
                OnOrdinalChanged != null)
                OnOrdinalChanged?.RaiseEvent(this,
                    new OrdinalChangedEventArgs(oldValue, value, Guid,system), token);
        }

        /// <summary>
        /// Stores the Guid before the lookup, so MoeinGuid reflects the request even when no moein
        /// is found; in that case the previous code text is kept. Failures are logged and not
        /// rethrown.
        /// </summary>
        public async Task SetMoeinGuidAsync(Guid moeinGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                _moeinGuid = moeinGuid;
                // Writes the backing field instead of CodeMoeinForUi, so no second code lookup is
                // started.
                _moein = await MoeinBusiness.GetAsync(ContextGuid, _moeinGuid, tranName, token);
                if (_moein != null)
                    _codeMoeinForUi = _moein.Code.ToString();

                OnPropertyChanged(nameof(MoeinName));
                OnPropertyChanged(nameof(CodeMoeinForUi));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Checks disposal and cancellation before the delay, after it and after the lookup, so
        /// only the latest typed code is applied. When nothing is found, _moein becomes null and
        /// MoeinGuid becomes Guid.Empty, but the typed text stays.
        /// </summary>
        private async Task FillMoeinByCodeAsync(long code, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                await Task.Delay(new Random().Next(500));
                if (IsDisposed || token.IsCancellationRequested) return;

                var moein = await MoeinBusiness.GetAsync(ContextGuid, code, token, tranName);
                if (IsDisposed || token.IsCancellationRequested) return;
                _moein = moein;

                // A found moein replaces the typed text with the code read from the entity.
                if (_moein != null)
                    _codeMoeinForUi = _moein.Code.ToString();
                _moeinGuid = _moein?.Guid ?? Guid.Empty;

                OnPropertyChanged(nameof(CodeMoeinForUi));
                OnPropertyChanged(nameof(MoeinName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Passing the current value returns at once and keeps the cached description. Otherwise
        /// the description is cleared and the Guid stored before any cancellation check, so
        /// TafsilGuid reflects the latest accepted call even when its lookup is abandoned. Null or
        /// Guid.Empty clears the entity. Failures are logged and rethrown to the caller.
        /// </summary>
        public async Task SetTafsilGuidAsync(Guid? tafsilGuid, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (_tafsilGuid == tafsilGuid) return;

                _desc = "";
                _tafsilGuid = tafsilGuid;
                if (token.IsCancellationRequested) return;
                if ((_tafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    _tafsil = null;
                }
                else
                {
                    if (token.IsCancellationRequested) return;

                    // Looks up in the constructor's system, not the EnSystem.Accounting system
                    // used by the code setters.
                    var newTafsil = await TafsilBusiness.GetAsync(ContextGuid, _system, _tafsilGuid.Value, tranName, token);

                    if (token.IsCancellationRequested) return;
                    _tafsil = newTafsil;
                    this._codeTafsilForUi = _tafsil?.Code.ToString() ?? "";
                }
                // This slot also raises TafsilName, because names and the display description
                // depend on it.
                OnPropertyChanged(nameof(TafsilName));
                OnPropertyChanged(nameof(CodeTafsilForUi));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Mirrors SetTafsilGuidAsync for the second slot but leaves the display description alone
        /// and raises only CodeTafsil2ForUi.
        /// </summary>
        public async Task SetTafsil2GuidAsync(Guid? tafsilGuid, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (_tafsilGuid2 == tafsilGuid) return;

                _tafsilGuid2 = tafsilGuid;
                if (token.IsCancellationRequested) return;
                if ((_tafsilGuid2 ?? Guid.Empty) == Guid.Empty)
                {
                    _tafsil2 = null;
                }
                else
                {
                    if (token.IsCancellationRequested) return;

                    var newTafsil = await TafsilBusiness.GetAsync(ContextGuid, _system, _tafsilGuid2.Value, tranName, token);

                    if (token.IsCancellationRequested) return;
                    _tafsil2 = newTafsil;
                    this._codeTafsil2ForUi = _tafsil2?.Code.ToString() ?? "";
                }

                OnPropertyChanged(nameof(CodeTafsil2ForUi));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Mirrors SetTafsil2GuidAsync for the third slot.
        /// </summary>
        public async Task SetTafsil3GuidAsync(Guid? tafsilGuid, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (_tafsilGuid3 == tafsilGuid) return;

                _tafsilGuid3 = tafsilGuid;
                if (token.IsCancellationRequested) return;
                if ((_tafsilGuid3 ?? Guid.Empty) == Guid.Empty)
                {
                    _tafsil3 = null;
                }
                else
                {
                    if (token.IsCancellationRequested) return;

                    var newTafsil = await TafsilBusiness.GetAsync(ContextGuid, _system, _tafsilGuid3.Value, tranName, token);

                    if (token.IsCancellationRequested) return;
                    _tafsil3 = newTafsil;
                    this._codeTafsil3ForUi = _tafsil3?.Code.ToString() ?? "";
                }

                OnPropertyChanged(nameof(CodeTafsil3ForUi));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Mirrors SetTafsil2GuidAsync for the fourth slot.
        /// </summary>
        public async Task SetTafsil4GuidAsync(Guid? tafsilGuid, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (_tafsilGuid4 == tafsilGuid) return;

                _tafsilGuid4 = tafsilGuid;
                if (token.IsCancellationRequested) return;
                if ((_tafsilGuid4 ?? Guid.Empty) == Guid.Empty)
                {
                    _tafsil4 = null;
                }
                else
                {
                    if (token.IsCancellationRequested) return;

                    var newTafsil = await TafsilBusiness.GetAsync(ContextGuid, _system, _tafsilGuid4.Value, tranName, token);

                    if (token.IsCancellationRequested) return;
                    _tafsil4 = newTafsil;
                    this._codeTafsil4ForUi = _tafsil4?.Code.ToString() ?? "";
                }
                OnPropertyChanged(nameof(CodeTafsil4ForUi));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion Help Methods
    }
}
