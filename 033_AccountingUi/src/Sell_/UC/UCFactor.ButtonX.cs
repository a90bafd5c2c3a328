using DevComponents.DotNetBar;

namespace AccountingUi.Sell_.UC
{
    // The sale panel's finishing step for a button after a loaded order has set its state.
    internal static class UCFactorButtonExtensions
    {
        /// <summary>Lays the button out again and redraws it once the panel has set it from the loaded order.</summary>
        public static void FinaliseComponent(this ButtonX button)
        {
            button.PerformLayout();
            button.Invalidate();
        }
    }
}
