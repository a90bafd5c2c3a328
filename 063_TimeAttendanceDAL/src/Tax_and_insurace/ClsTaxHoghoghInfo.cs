/*
 * Builds one comma-separated line of 40 salary and benefit values from a Fish object. The
 * constructor stores the Fish and, if it is not null, runs LoadPersonInfo. That method takes the
 * national code from the Fish's ClsPerson and four amounts from the Fish, and sets every other
 * field to a fixed constant. The private _loaded flag records whether loading succeeded;
 * GetTaXRecoedString checks it and returns null instead of a record when loading was skipped or
 * failed. Exceptions are logged through Serilog and not rethrown.
 */
using System.Data.SqlClient;
using System.Text;
using TimeAttendanceDAL.Dal.Salary;
using Serilog;
using System;

namespace TimeAttendanceDAL.Tax_and_insurace
{
    /// <summary>
    /// Every property has a public setter, and GetTaXRecoedString reads them when it is called. A
    /// caller can therefore change any value after construction and before building the record, and
    /// the change appears in the output.
    /// </summary>
    public class ClsTaxHoghoghInfo
    {
        public string NationalCode { get; set; }
        public Fish ClsFish { get; set; }
        /// <summary>
        /// LoadPersonInfo overwrites these initializers with the same values, and output is
        /// produced only after a successful load. A default changed here alone never reaches the
        /// record; it must also be changed in LoadPersonInfo.
        /// </summary>
        public short PardakhtType { get; set; } = 1;
        public short VazeiatMahalKhedmat { get; set; } = 1;
        public short EstethnaatGhanoonBoodje { get; set; } = 1;
        public int ArzType { get; set; } = 84;
        public int taseerArzType { get; set; } = 1;
        public double SumHoghoghMazayaNaghdi { get; set; } = 0;
        public double SumHoghoghMazayaMoavagh { get; set; } = 0;
        public int MaskanType { get; set; } = 1;
        public double MaskanCost { get; set; } = 0;
        public int CarType { get; set; } = 1;
        public double CarCost { get; set; } = 0;
        public double SumMazayaGheirNaghdi { get; set; } = 0;
        public double SumMazayaGheirNaghdiMoavvagh { get; set; } = 0;
        public double HaghMoshavereh { get; set; } = 0;
        public double GharardadPajuheshiCost { get; set; } = 0;
        public double EzafeKari { get; set; } = 0;
        public double TripCost { get; set; } = 0;
        public double ExtraTripCost { get; set; } = 0;
        public double Karaneh { get; set; } = 0;
        public double Padash { get; set; } = 0;
        public double PadashENdOfYear { get; set; } = 0;
        public double Eidi { get; set; } = 0;
        public double PadashPayanKhedmat { get; set; } = 0;
        public double KhesaratEkhraj { get; set; } = 0;
        public double BazkharidKhemmat { get; set; } = 0;
        public double HaghSanavat { get; set; } = 0;
        public double VacationNotUsed { get; set; } = 0;
        public double SayerHoghoghMazayaGherMostamar { get; set; } = 0;
        public double HoghoghMazayaGheirMostamarNaghdi { get; set; } = 0;
        public double HoghoghMazayaGheirMostamarNaghdMoavvagh { get; set; } = 0;
        public double GheymatTamamShodehMazayaGheirMostamarGheirNaghdi { get; set; } = 0;
        public double MazayaGheirMostamarGheirNaghdiMoavvaghNotMiliat { get; set; } = 0;
        public double HaghBimeDarman { get; set; } = 0;
        public double HaghBimeOmr { get; set; } = 0;
        public double KhalesHoghogh { get; set; } = 0;
        public double HaghTadris { get; set; } = 0;
        public double HaghKeshik { get; set; } = 0;
        public double RefahiAngizeshi { get; set; } = 0;
        public double HaghSaay { get; set; } = 0;
        /// <summary>
        /// This becomes true only when LoadPersonInfo returns true. It stays false when the Fish is
        /// null or loading threw, and GetTaXRecoedString then returns null.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// An exception escaping the load is logged here and leaves _loaded false, so the caller
        /// gets an object whose record is null rather than an exception.
        /// </summary>
        public ClsTaxHoghoghInfo(string contextGuid,Fish fish)
        {
            try
            {
                ClsFish = fish;
                // A null Fish skips loading entirely. ClsFish stays null, _loaded stays false and
                // the record is null.
                if (fish != null)               
                    _loaded = LoadPersonInfo();
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns true only after every field is assigned. If ClsPerson or CodeMeli is null, the
        /// member access throws; the exception is caught, logged and reported as false, so no
        /// partly filled record is ever produced.
        /// </summary>
        private bool LoadPersonInfo()
        {
            try
            {
                if (ClsFish == null)
                    return false;

                // Removes dashes and underscores only, so a code stored as 123-456_7890 becomes
                // 1234567890. Any other separator, such as a space, stays in the output.
                NationalCode = ClsFish.ClsPerson.CodeMeli.Replace("-","").Replace("_","");
                PardakhtType = 1;
                VazeiatMahalKhedmat = 1;
                EstethnaatGhanoonBoodje = 1;
                ArzType = 84;
                taseerArzType = 1;
                // Only four amounts come from the Fish: SumKarkerd here, then SumEzafeKar,
                // GetValueEmployerinsurrance() and SumKhales below. Every other amount is set to
                // zero and every type code to a constant.
                SumHoghoghMazayaNaghdi = (double)ClsFish.SumKarkerd;
                SumHoghoghMazayaMoavagh = 0;
                MaskanType = 1;
                MaskanCost = 0;
                CarType = 1;
                CarCost = 0;
                SumMazayaGheirNaghdi = 0;
                SumMazayaGheirNaghdiMoavvagh = 0;
                HaghMoshavereh = 0;
                GharardadPajuheshiCost = 0;
                EzafeKari = (double)ClsFish.SumEzafeKar;
                TripCost = 0;
                ExtraTripCost = 0;
                Karaneh = 0;
                Padash = 0;
                PadashENdOfYear = 0;
                Eidi = 0;
                PadashPayanKhedmat = 0;
                KhesaratEkhraj = 0;
                BazkharidKhemmat = 0;
                HaghSanavat = 0;
                VacationNotUsed = 0;
                SayerHoghoghMazayaGherMostamar = 0;
                HoghoghMazayaGheirMostamarNaghdi = 0;
                HoghoghMazayaGheirMostamarNaghdMoavvagh = 0;
                GheymatTamamShodehMazayaGheirMostamarGheirNaghdi = 0;
                MazayaGheirMostamarGheirNaghdiMoavvaghNotMiliat = 0;
                // This value comes from a method call rather than a property. If that call throws,
                // the whole load fails and the record becomes null.
                HaghBimeDarman = (double)ClsFish.GetValueEmployerinsurrance();
                HaghBimeOmr = 0;
                KhalesHoghogh = (double)ClsFish.SumKhales;
                HaghTadris = 0;
                HaghKeshik = 0;
                RefahiAngizeshi = 0;
                HaghSaay = 0;

                return true;
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
            }

            return false;
        }

        /// <summary>
        /// Produces 40 values in the order of the template comment below, separated by 39 commas
        /// with none at the end. Numbers go through StringBuilder.Append and are formatted with the
        /// current culture, so 1500000 prints as 1500000 and a fractional amount uses that
        /// culture's decimal mark.
        /// </summary>
        public string GetTaXRecoedString()
        {
            //<NationalCode>,<PardakhtType>,<VazeiatMahalKhedmat>,<EstethnaatGhanoonBoodje>,<ArzType>,<taseerArzType>,<SumOfHoghoghMazayaNaghdi>,<SumHoghoghMazayaMoavagh>,<MaskanType>,<MaskanCost>,<CarType>,<CarCost>,
            //<SumMazayaGheirNaghdi>,<SumMazayaGheirNaghdiMoavvagh>,<HaghMoshavereh>,<GharardadPajuheshiCost>,<EzafeKari>,<TripCost>,<NumberOfExtraTrips>,<Karaneh>,<Padash>,<PadashENdOfYear>,<Eidi>,<PadashPayanKhedmat>,<KhesaratEkhraj>,
            //<BazkharidKhemmat>,<HaghSanavat>,<VacationNotUsed>,<SayerHoghoghMazayaGherMostamar>,<HoghoghMazayaGheirMostamarNaghdi>,<HoghoghMazayaGheirMostamarNaghdMoavvagh>,<GheymatTamamShodehMazayaGheirMostamarGheirNaghdi>,
            //<MazayaGheirMostamarGheirNaghdiMoavvaghNotMiliat>,<HaghBimeDarman>,<HaghBimeOmr>,<KhalesHoghogh>,<HaghTadris>,<HaghKeshik>,<RefahiAngizeshi>,<HaghSaay>

            try
            {
                // Without a successful load this returns null rather than a line of default
                // values, so callers must check for null before writing the record.
                if (!_loaded)
                    return null;
                StringBuilder sb = new StringBuilder();
                // The national code is the only text field. Every later field is a short, int or
                // double written as digits.
                sb.Append(NationalCode);                    //<NationalCode>
                sb.Append(',');
                sb.Append(PardakhtType);                    //<PardakhtType>
                sb.Append(",");
                sb.Append(VazeiatMahalKhedmat);                    //<VazeiatMahalKhedmat>
                sb.Append(",");
                sb.Append(EstethnaatGhanoonBoodje);                    //<EstethnaatGhanoonBoodje>
                sb.Append(",");
                sb.Append(ArzType);                    //<ArzType>
                sb.Append(",");
                sb.Append(taseerArzType);                    //<taseerArzType>
                sb.Append(",");
                sb.Append(SumHoghoghMazayaNaghdi);                    //<SumOfHoghoghMazayaNaghdi>
                sb.Append(",");
                sb.Append(SumHoghoghMazayaMoavagh);                    //<SumHoghoghMazayaMoavagh>
                sb.Append(",");
                sb.Append(MaskanType);                    //<MaskanType>
                sb.Append(",");
                sb.Append(MaskanCost);                    //<MaskanCost>
                sb.Append(",");
                sb.Append(CarType);                    //<CarType>
                sb.Append(",");
                sb.Append(CarCost);                    //<CarCost>
                sb.Append(",");
                sb.Append(SumMazayaGheirNaghdi);                    //<SumMazayaGheirNaghdi>
                sb.Append(",");
                sb.Append(SumMazayaGheirNaghdiMoavvagh);                    //<SumMazayaGheirNaghdiMoavvagh>
                sb.Append(",");
                sb.Append(HaghMoshavereh);                    //<HaghMoshavereh>
                sb.Append(",");
                sb.Append(GharardadPajuheshiCost);                    //<GharardadPajuheshiCost>
                sb.Append(",");
                sb.Append(EzafeKari);                    //<EzafeKari>
                sb.Append(",");
                sb.Append(TripCost);                    //<TripCost>
                sb.Append(",");
                // ExtraTripCost fills the slot that the template calls NumberOfExtraTrips.
                sb.Append(ExtraTripCost);                    //<NumberOfExtraTrips>
                sb.Append(",");
                sb.Append(Karaneh);                    //<Karaneh>
                sb.Append(",");
                sb.Append(Padash);                    //<Padash>
                sb.Append(",");
                sb.Append(PadashENdOfYear);                    //<PadashENdOfYear>
                sb.Append(",");
                sb.Append(Eidi);                    //<Eidi>
                sb.Append(",");
                sb.Append(PadashPayanKhedmat);                    //<PadashPayanKhedmat>
                sb.Append(",");
                sb.Append(KhesaratEkhraj);                    //<KhesaratEkhraj>
                sb.Append(",");
                sb.Append(BazkharidKhemmat);                    //<BazkharidKhemmat>
                sb.Append(",");
                sb.Append(HaghSanavat);                    //<HaghSanavat>
                sb.Append(",");
                sb.Append(VacationNotUsed);                    //<VacationNotUsed>
                sb.Append(",");
                sb.Append(SayerHoghoghMazayaGherMostamar);                    //<SayerHoghoghMazayaGherMostamar>
                sb.Append(",");
                sb.Append(HoghoghMazayaGheirMostamarNaghdi);                    //<HoghoghMazayaGheirMostamarNaghdi>
                sb.Append(",");
                sb.Append(HoghoghMazayaGheirMostamarNaghdMoavvagh);                    //<HoghoghMazayaGheirMostamarNaghdMoavvagh>
                sb.Append(",");
                sb.Append(GheymatTamamShodehMazayaGheirMostamarGheirNaghdi);                    //<GheymatTamamShodehMazayaGheirMostamarGheirNaghdi>
                sb.Append(",");
                sb.Append(MazayaGheirMostamarGheirNaghdiMoavvaghNotMiliat);                    //<MazayaGheirMostamarGheirNaghdiMoavvaghNotMiliat>
                sb.Append(",");
                sb.Append(HaghBimeDarman);                    //<HaghBimeDarman>
                sb.Append(",");
                sb.Append(HaghBimeOmr);                    //<HaghBimeOmr>
                sb.Append(",");
                sb.Append(KhalesHoghogh);                    //<KhalesHoghogh>
                sb.Append(",");
                sb.Append(HaghTadris);                    //<HaghTadris>
                sb.Append(",");
                sb.Append(HaghKeshik);                    //<HaghKeshik>
                sb.Append(",");
                sb.Append(RefahiAngizeshi);                    //<RefahiAngizeshi>
                sb.Append(",");
                // HaghSaay is the last field, so no separator follows it.
                sb.Append(HaghSaay);                    //<HaghSaay>

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // A failure while building is logged and returns null, the same result as an
                // unloaded instance. A null return therefore does not show which of the two cases
                // happened.
                Log.Error(ex, "");
            }

            return null;
        }
    }
}
