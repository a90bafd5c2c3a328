    /*
     * Account entry for a web SMS panel that fetches its credit lazily. The first read of Account
     * returns 0 and starts UpdateAccountAsync in the background, which stores the credit and
     * raises PropertyChanged so a bound view reads the property again. Domain and SenderNumber
     * normalize their values, and a sender number of "0" zeroes the base GSM sent count instead of
     * being stored.
     */
    using PacketParser.Entities;
    using PacketParser.Payamak.Entities;
    using Serilog;
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;
    using WebSmsStandard;

    namespace PayamakUi.Classes.Entities
    {
        public class SMSNet_Account : BaseSmsNetAccount, INotifyPropertyChanged
        {
            #region fileds
            private string _domain = "";

            /// <summary>
            /// Null until a credit fetch succeeds; while it is null, every Account read starts a
            /// fresh fetch.
            /// </summary>
            private decimal? _account;
            private string _senderNumber = "";
            private CancellationTokenSource _accountTokenSource;
            #endregion

            #region event 
            public event PropertyChangedEventHandler PropertyChanged;
            #endregion

            #region properties
            public override decimal Account
            {
                get
                {
                    if (_account == null)
                    {
                        // Cancelling the previous source means that of reads closer together than
                        // the 500 ms delay in UpdateAccountAsync, only the last fetch goes on;
                        // each new source also cancels itself after 60 seconds.
                        _accountTokenSource?.Cancel();
                        _accountTokenSource = new CancellationTokenSource(60000);
                        var token = _accountTokenSource.Token;
                        Task.Run(() => UpdateAccountAsync(token));
                    }
                    return _account.GetValueOrDefault();
                }

            }

            public override string Domain
            {
                get
                {
                    // Each ".com" and ".ir" is removed wherever it appears, after lower-casing, so
                    // "Panel.IR" reads back as "panel".
                    return _domain.ToLower().Replace(".com", "").Replace(".ir", "");
                }
                set
                {
                    _domain = value ?? "";
                }
            }
            public override string SenderNumber
            {
                get
                {
                    return _senderNumber?.Trim();
                }

                set
                {
                    // Assigning the current value again does nothing; "0" is never stored and
                    // instead sets GSMSendedSmsCount to 0.
                    if (value != _senderNumber)
                        if (value != "0")
                            _senderNumber = value;
                        else
                            GSMSendedSmsCount = 0;
                }
            }
            #endregion

            #region async method
            public async Task UpdateAccountAsync(CancellationToken token)
            {
                try
                {
                    await Task.Delay(500);
                    // Only Web-type accounts query credit, and a newer fetch or the 60-second
                    // timeout ends this one before the remote call.
                    if (token.IsCancellationRequested || Type != EnSmsSenderType.Web)
                        return;
                    var r = await SmsSender.GetCreditAsync(Username, Password, FullDomain);
                    // Checked again after the call so that a superseded fetch neither overwrites
                    // the value nor notifies.
                    if (token.IsCancellationRequested)
                        return;
                    _account = r.value;
                    if (token.IsCancellationRequested)
                        return;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Account"));
                }
                catch (Exception ex)
                {
                    // Failures are only logged; _account stays null, so the next read tries again.
                    Log.Error(ex, "");
                }
            }
            #endregion

        }
    }
