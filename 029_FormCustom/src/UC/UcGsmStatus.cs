/*
 * Shows three status labels in a strip above a read-only rich text log, and lets any thread update
 * them through methods that return a Task. Every update goes through OnUiAsync, which runs the
 * change at once on the control's own thread or posts it with BeginInvoke and completes the Task
 * only after it has run. WriteMessageAsync may also start a sound on a pool thread, then appends a
 * timestamped line and trims the oldest lines.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>
    /// The GSM device's status panel (SMS program, 008): the SIM's number, operator and credit, and a log of the
    /// device's messages that keeps the last <see cref="MaxLineRichText"/> lines, errors in red. Safe to call from any
    /// thread.
    /// </summary>
    public class UcGsmStatus : UserControl
    {
        private readonly Label LblSimNumber = new Label { AutoSize = true, Padding = new Padding(6, 3, 6, 3) };
        private readonly Label LblOperatorName = new Label { AutoSize = true, Padding = new Padding(6, 3, 6, 3) };
        private readonly Label LblCreadit = new Label { AutoSize = true, Padding = new Padding(6, 3, 6, 3) };
        private readonly RichTextBox RtbMessages = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public UcGsmStatus()
        {
            var labels = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            labels.Controls.AddRange(new Control[] { LblSimNumber, LblOperatorName, LblCreadit });
            // The Top strip is added after the Fill box so it is docked first, leaving the log
            // only the space below it.
            Controls.Add(RtbMessages);
            Controls.Add(labels);
        }

        /// <summary>
        /// Counts non-empty lines only; the blank entry after the final newline is not counted.
        /// </summary>
        public int MaxLineRichText { get; set; } = 20;

        /// <summary>The folder of the sound files a message may name.</summary>
        public string SoundFileDirectory { get; set; }

        public Task WriteMessageAsync(string message, bool isError = false, string soundFile = "", int soundCount = 1)
        {
            // The sound runs on a pool thread and is not part of the returned Task, which tracks
            // only the log update; a null SoundFileDirectory makes the name relative to the
            // working folder, and a soundCount of zero or less plays nothing.
            if (!string.IsNullOrEmpty(soundFile) && File.Exists(Path.Combine(SoundFileDirectory ?? "", soundFile)))
                Task.Run(() => { using (var player = new SoundPlayer(Path.Combine(SoundFileDirectory ?? "", soundFile))) for (int i = 0; i < soundCount; i++) player.PlaySync(); });
            return OnUiAsync(() =>
            {
                // Moving the caret to the end with the chosen colour makes the appended text take
                // that colour.
                RtbMessages.SelectionStart = RtbMessages.TextLength;
                RtbMessages.SelectionColor = isError ? Color.Red : RtbMessages.ForeColor;
                RtbMessages.AppendText($"{DateTime.Now:HH:mm:ss} {message}{Environment.NewLine}");
                var lines = RtbMessages.Lines.Where(l => l.Length > 0).ToArray();
                if (lines.Length > MaxLineRichText)
                {
                    RtbMessages.Select(0, RtbMessages.GetFirstCharIndexFromLine(lines.Length - MaxLineRichText));
                    RtbMessages.SelectedText = "";
                }
            });
        }

        public Task SetLableSimNumberAsync(string text) => OnUiAsync(() => LblSimNumber.Text = text);

        public Task SetLableOperatorNameAsync(string text) => OnUiAsync(() => LblOperatorName.Text = text);

        public Task SetLableCreaditAsync(string text) => OnUiAsync(() => LblCreadit.Text = text);

        public Task ResetAsync() => OnUiAsync(() =>
        {
            RtbMessages.Clear();
            LblSimNumber.Text = LblOperatorName.Text = LblCreadit.Text = "";
        });

        private Task OnUiAsync(Action action)
        {
            // A disposed control gets no update, and the Task still completes.
            if (IsDisposed)
                return Task.CompletedTask;
            if (!InvokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            // Completed inside the posted delegate, so awaiting callers resume only after the
            // change is on screen.
            var done = new TaskCompletionSource<bool>();
            BeginInvoke(new Action(() =>
            {
                action();
                done.SetResult(true);
            }));
            return done.Task;
        }
    }
}
