using System.Collections.Generic;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceDAL.Settings
{
    public partial class TimeAttendanceSettings
    {
        /// <summary>The program starts with Windows.</summary>
        public bool RunInStart { get; set; }

        /// <summary>Overtime is counted without a request, and also outside the shift (CalcEzafeOutOfShift).</summary>
        public bool AutoEzafe { get; set; }

        public bool CalcEzafeOutOfShift { get; set; }

        /// <summary>Early leave and late arrival are not counted (the settings window's "EK_KK" box).</summary>
        public bool NotCalkEK_KK { get; set; }

        /// <summary>A person with no contract gets no work days counted.</summary>
        public bool NotKarkardWhenNoGharardad { get; set; }

        /// <summary>Pay is rounded down to this amount (1: no rounding).</summary>
        public int RoundBelowPrice { get; set; } = 1;

        /// <summary>The most children the child allowance is paid for; the contract window keeps its count within it.</summary>
        public int MaxTedadOlaadInSalary { get; set; }

        /// <summary>The share of the insurance taken off the taxable pay.</summary>
        public int ZaribMinesBimeOfTax { get; set; }

        /// <summary>How many days back the punch windows read.</summary>
        public int GetTaradodFormCountDaysAgo { get; set; } = 365;

        /// <summary>The main window's list of ended contracts: how many days back and ahead it looks, whether it is
        /// shown, whether it counts from the contract's start, and the contract states it lists.</summary>
        public int GharardadEndedAgo { get; set; }

        public int GharardadEndedNext { get; set; }

        public bool ViewEndedGharardad { get; set; }

        public bool FromDateEndedGharardad { get; set; }

        public List<GharardadStatus> GharardadStatuses { get; set; } = new List<GharardadStatus>();

        /// <summary>A program run after a person's punch (IsRunAppAfterLogOnPerson switches it on).</summary>
        public bool IsRunAppAfterLogOnPerson { get; set; }

        public string AppRunAfterLogOnPerson { get; set; } = "";
    }
}
