namespace AccountingUi.Pardakht
{
    /// <summary>For whom a cheque is written (FRMWriteCheque).</summary>
    public enum ENPaymentMode
    {
        /// <summary>Paid into the company's own account (the centre): the payee is the company.</summary>
        PaymentMode_Deposit_Center = 1
    }
}
