using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.AI;
using FormCustom;

namespace AccountingUi.AI.AIPrompt.SubForms
{
    /// <summary>
    /// Base for the pages of the AI prompt window: each page edits the prompt in place.
    /// LoadDataAsync fills the page from Prompt, FetchDataAsync writes the page back into Prompt.
    /// </summary>
    public class frmAIPromptBaseForm : AccountingBaseForm
    {
        /// <summary>The prompt the page edits; the pages set it in their constructors.</summary>
        public AIPromptBusiness Prompt { get; protected set; }

        public frmAIPromptBaseForm()
        {
        }

        public frmAIPromptBaseForm(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>Fills the page's controls from Prompt; the default does nothing.</summary>
        public virtual Task LoadDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>Writes the page's controls back into Prompt; the default does nothing.</summary>
        public virtual Task FetchDataAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
