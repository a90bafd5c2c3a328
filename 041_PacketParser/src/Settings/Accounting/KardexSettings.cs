/*
 * Holds eight account Guids: a debit and a credit for Kosorat and for Ezafat, each at Tafsil and
 * at Moein level. The Tafsil getters return their field as set, so Guid.Empty comes back when
 * nothing was assigned. The Moein getters instead replace an empty field with the matching
 * ParentDefaults.HesabDefault value on first read and keep it from then on.
 */
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// تنظیمات کاردکس نرم افزار ابتدایی مفید
    /// </summary>
    public class KardexSettings
    {
        #region Kosorat
        /// <summary>
        /// Guid.Empty here means unset, and the getter below returns it unchanged with no fallback
        /// to a default.
        /// </summary>
        private Guid _kosoratDebitTafsilGuid = Guid.Empty;
        public Guid KosoratDebitTafsilGuid
        {
            get
            {
                try
                {
                    return _kosoratDebitTafsilGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.KosoratDebitTafsilGuid;
                }
            }
            set => _kosoratDebitTafsilGuid = value;
        }

        private Guid _kosoratCreditTafsilGuid = Guid.Empty;
        public Guid KosoratCreditTafsilGuid
        {
            get
            {
                try
                {
                    return _kosoratCreditTafsilGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.kosoratCreditTafsilGuid;
                }
            }
            set => _kosoratCreditTafsilGuid = value;
        }
        #endregion

        #region "Ezafat"
        /// <summary>
        /// As with the Kosorat Tafsil fields, an Ezafat Tafsil field left empty is still Guid.Empty
        /// when read.
        /// </summary>
        private Guid _ezafatDebitTafsilGuid = Guid.Empty;
        public Guid EzafatDebitTafsilGuid
        {
            get
            {
                try
                {
                    return _ezafatDebitTafsilGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.EzafatDebitTafsilGuid;
                }
            }
            set => _ezafatDebitTafsilGuid = value;
        }
        private Guid _ezafatCreditTafsilGuid = Guid.Empty;
        public Guid EzafatCreditTafsilGuid
        {
            get
            {
                try
                {
                    return _ezafatCreditTafsilGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.EzafatCreditTafsilGuid;
                }
            }
            set => _ezafatCreditTafsilGuid = value;
        }
        #endregion

        #region Kosorat
        /// <summary>
        /// Starts empty so that the first read of KosoratDebitMoeinGuid loads the default.
        /// </summary>
        private Guid _kosoratDebitMoeinGuid = Guid.Empty;
        public Guid KosoratDebitMoeinGuid
        {
            get
            {
                try
                {
                    // Lazy fill: with the field empty and the default G, the first read stores G
                    // and returns it, and later reads return the stored G even if HesabDefault
                    // changes afterwards. Anything that reads the property, a serializer included,
                    // fixes the default into the field.
                    if (_kosoratDebitMoeinGuid == Guid.Empty)
                        _kosoratDebitMoeinGuid = ParentDefaults.HesabDefault.KosoratDebitMoeinGuid;
                    return _kosoratDebitMoeinGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.KosoratDebitMoeinGuid;
                }
            }
            // Assigning Guid.Empty does not clear the account for good; the next read pulls the
            // current default back in.
            set => _kosoratDebitMoeinGuid = value;
        }
        private Guid _kosoratCreditMoeinGuid = Guid.Empty;

        public Guid KosoratCreditMoeinGuid
        {
            get
            {
                try
                {
                    // Same lazy fill as KosoratDebitMoeinGuid, taken from the default's
                    // kosoratCreditMoeinGuid member.
                    if (_kosoratCreditMoeinGuid == Guid.Empty)
                        _kosoratCreditMoeinGuid = ParentDefaults.HesabDefault.kosoratCreditMoeinGuid;
                    return _kosoratCreditMoeinGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.kosoratCreditMoeinGuid;
                }
            }
            set => _kosoratCreditMoeinGuid = value;
        }
        #endregion Kosorat

        #region EzafatS
        private Guid _ezafatDebitMoeinGuid = Guid.Empty;
        public Guid EzafatDebitMoeinGuid
        {
            get
            {
                try
                {
                    // Same lazy fill; a stored non-empty Guid always wins over the default.
                    if (_ezafatDebitMoeinGuid == Guid.Empty)
                        _ezafatDebitMoeinGuid = ParentDefaults.HesabDefault.EzafatDebitMoeinGuid;
                    return _ezafatDebitMoeinGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.EzafatDebitMoeinGuid;
                }
            }
            set => _ezafatDebitMoeinGuid = value;
        }
        private Guid _ezafatCreditMoeinGuid = Guid.Empty;
        public Guid EzafatCreditMoeinGuid
        {
            get
            {
                try
                {
                    // Same lazy fill for the Ezafat credit account.
                    if (_ezafatCreditMoeinGuid == Guid.Empty)
                        _ezafatCreditMoeinGuid = ParentDefaults.HesabDefault.EzafatCreditMoeinGuid;
                    return _ezafatCreditMoeinGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return ParentDefaults.HesabDefault.EzafatCreditMoeinGuid;
                }
            }
            set => _ezafatCreditMoeinGuid = value;
        }
        #endregion Ezafat
    }
}
