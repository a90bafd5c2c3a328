/*
 * Stores one suggested bank account, with branch code, account number and bank name, as plain
 * properties behind ISuggestedBank.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities
{
  public class WebSuggestedBank:ISuggestedBank
    {
        #region Implementation of IHasGuid

        /// <inheritdoc />
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        /// <inheritdoc />
        public DateTime Modified { get; set; }

        #endregion

        #region Implementation of ISuggestedBank

        /// <inheritdoc />
        public string ShobeCode { get; set; }

        /// <inheritdoc />
        public string AccountNo { get; set; }

        /// <inheritdoc />
        public string BankName { get; set; }

        /// <summary>
        /// Initialized true; the DefaultValue attribute does not assign it.
        /// </summary>
        bool _status = true;

        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get => _status; set => _status = value; }

        #endregion
  }
}
