namespace JallaLio.ModelClass.CloseAccModel
{
    /// <summary>
    /// The account path of one closing line (StepDocModels.ModelSubHesab.GetReference): general
    /// (Kol), subsidiary (Moein), sub-subsidiary (ShMoein) and detail (TafsiliAcc) account codes.
    /// </summary>
    public class Reference
    {
        public long Kol { get; set; }
        public long Moein { get; set; }
        public long ShMoein { get; set; }
        public long TafsiliAcc { get; set; }
    }
}
