using System;
using PacketParser.Entities;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// What the connection-string step reads from a database it takes over (or the defaults when the
    /// database holds no settings): the program the data belongs to and the fiscal range, which become
    /// the new fiscal year's TypeApp, StartDateSanad and EndDateSanad.
    /// </summary>
    public class InitializeConnectionStringRecord
    {
        public ENSource Source { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
