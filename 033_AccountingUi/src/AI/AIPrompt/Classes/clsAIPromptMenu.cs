/*
 * Builds the fixed set of menu entries for the AI prompt tabs, each pairing a tab value with its
 * display text and two resource images, and logs then rethrows any failure while building them.
 */
using AccountingDal.Menu;
using AccountingUi.Properties;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AccountingUi.AI.AIPrompt.Classes
{
    public class clsAIPromptMenu : MenuConfiguration
    {
        /// <summary>
        /// Hands every value straight to the base configuration; omitted arguments leave the
        /// disabled icon null and the entry enabled.
        /// </summary>
        public clsAIPromptMenu(EnAIPromptTab tag, string title, Image icon, Image disableIcon = null, bool enabled = true) : base(tag, title, icon, disableIcon, enabled)
        {

        }
        public static List<clsAIPromptMenu> GetAll()
        {
            try
            {
                // Entries keep this order; none passes enabled, so all four start enabled, and the
                // last three share one icon pair.
                return new List<clsAIPromptMenu>
             {
                new clsAIPromptMenu(EnAIPromptTab.AddAndRvise,Utilities.GetDisplay(EnAIPromptTab.AddAndRvise),Resources.General_information3,Resources.NP_Info2),
                new clsAIPromptMenu(EnAIPromptTab.AddParameters,Utilities.GetDisplay(EnAIPromptTab.AddParameters),Resources.Specifications,Resources.NP_prd_info2),
                new clsAIPromptMenu(EnAIPromptTab.CreateSmartPrompt,Utilities.GetDisplay(EnAIPromptTab.CreateSmartPrompt),Resources.Specifications,Resources.NP_prd_info2),
                new clsAIPromptMenu(EnAIPromptTab.RealTimeTranslation,Utilities.GetDisplay(EnAIPromptTab.RealTimeTranslation),Resources.Specifications,Resources.NP_prd_info2),

            };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A bare throw keeps the original stack trace, so callers still receive the
                // failure after it is logged.
                throw;
            }
        }
    }
}
