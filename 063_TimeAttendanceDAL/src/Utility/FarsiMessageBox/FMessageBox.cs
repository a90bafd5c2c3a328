/*
 * Builds and shows a modal, right-to-left Persian message dialog and returns the button the user
 * chose as a DialogResult. Each Show overload follows the same path: it puts a line break after
 * every period, creates a new Form and Label in the static fields, sizes the form from the
 * measured text, and adds one to three buttons centred near the bottom. The larger overloads also
 * add an icon, a sound and a default button before the call blocks in ShowDialog. The Click
 * handler writes the answer into the static result field, FormClosing fills it in when the window
 * closes without a click, and Shown clears the click flag first. All state is static, so each call
 * replaces the previous dialog's fields, and Show returns the field rather than ShowDialog's own
 * value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TimeAttendanceDAL.Utility.FarsiMessageBox
{
    /// <summary>
    /// Every member is static, so callers use the Show overloads directly. All calls share one
    /// dialog's worth of fields, and the next call overwrites them.
    /// </summary>
    public class FMessageBox
    {
        /// <summary>
        /// Chooses how many buttons are built and which DialogResult each one carries: one (OK),
        /// two (OK/Cancel or Yes/No) or three (Yes/No/Cancel). In every layout, button 0 is the
        /// affirmative one (OK or Yes), and the last one is Cancel or No.
        /// </summary>
        public enum FMessageBoxButtons
        {
            OK,
            OKCancel,
            YesNo,
            YesNoCancel,
            /// <summary>
            /// No Show overload has a case for this value. Custom captions come from the
            /// buttonsText list of the six-argument overload, which applies them to the four
            /// standard layouts.
            /// </summary>
            CustomeButtons
        }

        /// <summary>
        /// Chooses the bitmap drawn in the 50 by 50 PictureBox of the icon-taking overloads and,
        /// through PlaySound, the system sound that plays before the dialog opens.
        /// </summary>
        public enum FMessageBoxIcon
        {
            Error,
            Exclamation,
            Information,
            Question,
            /// <summary>
            /// Clears the picture and plays no sound. The message still starts at X=60, so the
            /// icon's column stays empty.
            /// </summary>
            None,
            /// <summary>
            /// The callers' name for Exclamation, as in MessageBoxIcon.
            /// </summary>
            Warning = Exclamation
        }

        /// <summary>
        /// Chooses which button becomes the form's AcceptButton, so Enter presses it, and which one
        /// Select is called on. Button3 only has an effect in the YesNoCancel layout, where it
        /// reaches the default branch. In the two-button layouts it matches no case, and no
        /// AcceptButton is set.
        /// </summary>
        public enum FMessageBoxDefaultButton
        {
            Button1,
            Button2,
            Button3,
            /// <summary>The contract window's name for Button2.</summary>
            SecondButton = Button2
        }

        /// <summary>
        /// Holds the answer of the current dialog. The Click handler or Box_FormClosing writes it,
        /// and Show returns it after ShowDialog comes back. Nothing clears it between calls.
        /// </summary>
        private static DialogResult result;
        /// <summary>
        /// Custom captions from the six-argument overload, indexed like boxButtons. Only that
        /// overload assigns this field and nothing resets it, so later calls through other
        /// overloads still see the last list in both handlers.
        /// </summary>
        private static List<string> buttonTextList;
        /// <summary>
        /// The form of the current call. Every Show overload assigns a new Form here before it adds
        /// any control.
        /// </summary>
        private static Form box;
        /// <summary>
        /// Buttons of the current dialog, with the affirmative one at index 0. Box_FormClosing uses
        /// the array's Length (1, 2 or 3) to choose a result when the window is closed without a
        /// button.
        /// </summary>
        private static Button[] boxButtons;
        /// <summary>
        /// Auto-sized label that holds the message after the period line breaks. Its line count and
        /// measured widths set the form size and the label's vertical offset.
        /// </summary>
        private static Label boxMessege;
        /// <summary>
        /// Assigned only by the icon-taking overloads. It is placed at (5,10), which the mirrored
        /// layout puts at the upper right-hand corner.
        /// </summary>
        private static PictureBox boxIcon;
        /// <summary>
        /// Set to true when a dialog button's Click runs, and cleared by Box_Shown each time a
        /// dialog appears. While it is true, Box_FormClosing keeps the result the click wrote.
        /// </summary>
        private static bool buttonIsClicked;


        /// <summary>
        /// Shows the text with a single OK button, no title and no icon, after the Asterisk sound
        /// plays. Pressing the button returns OK. Closing the window from the title bar also
        /// returns OK, through the one-button fallback in Box_FormClosing. A null messege throws
        /// NullReferenceException, because Replace is called on it first.
        /// </summary>
        public static DialogResult Show(string messege)
        {
            // Breaks the line after every period so each sentence gets its own line. "Saved.
            // Done." becomes "Saved.\n Done.\n", which splits into three entries, the last of them
            // empty. Periods inside numbers are split too, so "1.5" becomes two lines.
            messege = messege.Replace(".", ".\n");
            box = new Form();
            boxMessege = new Label
            {
                AutoSize = true,
                Text = messege
            };

            box.BackColor = Color.AliceBlue;
            // With both RightToLeft and RightToLeftLayout on, the form mirrors the coordinates of
            // its child controls. The X positions given below are therefore measured from the
            // right-hand edge.
            box.RightToLeft = RightToLeft.Yes;
            box.RightToLeftLayout = true;
            box.AutoSize = false;
            box.ShowInTaskbar = false;

            // Splitting on '\n' counts every entry, including the empty one left by a trailing
            // period. Empty entries are skipped when measuring width, but they still add a line's
            // height to the form.
            var msg = boxMessege.Text.Split('\n');
            // Measures with the font the label has at this moment. In this overload Tahoma is
            // assigned only further down, so the sizing uses the label's default font.
            var length = TextRenderer.MeasureText(msg[0], boxMessege.Font);
            // The form width is the widest line plus 120 pixels. For lines measuring 150 and 240
            // pixels wide, left ends at 240 + 120 = 360.
            var left = length.Width + 120;
            foreach (var s in msg)
            {
                if (s.Length == 0)
                    continue;
                length = TextRenderer.MeasureText(s, boxMessege.Font);
                if (length.Width + 120 > left)
                    left = length.Width + 120;
            }

            // Multiplies the height of the last non-empty line measured by the total entry count,
            // then adds 125. Three entries with 13-pixel lines give 3 * 13 + 125 = 164.
            var top = msg.Length * length.Height + 125;

            // Applies lower bounds of 210 wide and 130 high, so a text whose widest line measures
            // 60 pixels (width 180) still gets a 210-pixel form.
            if (left < 210)
                left = 210;
            if (top < 130)
                top = 130;
            box.Size = new Size(left, top);
            box.AutoSize = false;
            // A fixed tool-window border keeps the user from resizing the box. CenterParent places
            // it over the owning window when ShowDialog runs.
            box.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            box.StartPosition = FormStartPosition.CenterParent;
            boxMessege.TextAlign = ContentAlignment.MiddleLeft;
            boxMessege.RightToLeft = RightToLeft.Yes;
            boxMessege.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxMessege.BackColor = Color.Transparent;
            box.Controls.Add(boxMessege);
            // Centres the text block inside a 60-pixel band at the top, with a floor of 10. One
            // 13-pixel line gives (60 - 13) / 2 = 23 by integer division. Three lines give (60 -
            // 39) / 2 = 10, and any taller block stays at 10.
            var left2 = (60 - msg.Length * length.Height) / 2;
            if (left2 < 10)
                left2 = 10;
            // X=15 is counted from the right-hand edge under the mirrored layout, so the
            // right-to-left text starts near the right border.
            boxMessege.Location = new Point(15, left2);


            // With a one-element array, Box_FormClosing treats this dialog as single-button and
            // answers OK when the window's close button is used.
            boxButtons = new Button[1];
            boxButtons[0] = new Button
            {
                Text = "تایید",
                DialogResult = DialogResult.OK,
                Image = Properties.Resources.ok.ToBitmap(),
                Size = new Size(100, 30)
            };

            box.Controls.Add(boxButtons[0]);
            // Centres the 100-pixel button: box.Width / 2 - 50 puts its midpoint on the form's
            // midline, 90 pixels above the bottom edge. box.Size must be set before this line
            // because the position is read from it. With a 360-wide form the button starts at
            // X=130.
            boxButtons[0].Location = new Point(box.Width / 2 - 50, box.Height - 90);
            boxButtons[0].Anchor = AnchorStyles.Bottom;
            boxButtons[0].UseVisualStyleBackColor = true;
            boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
            // The button's DialogResult makes the modal form close after the click. The handler
            // runs first and writes result with the flag that Box_FormClosing checks.
            boxButtons[0].Click += FarsiMessegeBox_Click;

            // FormClosing supplies an answer when the dialog closes without a click. Shown clears
            // a click flag left over from an earlier dialog before the user can press anything.
            box.FormClosing += Box_FormClosing;
            box.Shown += Box_Shown;

            System.Media.SystemSounds.Asterisk.Play();
            // Blocks until the form closes. ShowDialog's own return value is discarded, and the
            // result field written by the handlers is returned instead.
            box.ShowDialog();
            return result;
        }

        /// <summary>
        /// Same sizing and single OK button as the one-argument overload, with title as the window
        /// caption. A close from the title bar again yields OK.
        /// </summary>
        public static DialogResult Show(string messege, string title)
        {
            // Only the message gets the period line breaks; the title is used unchanged as the
            // caption.
            messege = messege.Replace(".", ".\n");
            box = new Form();
            boxMessege = new Label
            {
                AutoSize = true,
                Text = messege
            };

            box.BackColor = Color.AliceBlue;
            box.RightToLeft = RightToLeft.Yes;
            box.RightToLeftLayout = true;
            box.AutoSize = false;
            box.Text = title;
            box.ShowInTaskbar = false;

            var msg = boxMessege.Text.Split('\n');
            // As in the one-argument overload, this measurement happens before the Tahoma font is
            // assigned below, so the widths reflect the label's default font.
            var lenghth = TextRenderer.MeasureText(msg[0], boxMessege.Font);
            // right holds the form width: the widest non-empty line plus 120 pixels.
            var right = lenghth.Width + 120;
            foreach (var s in msg)
            {
                if (s.Length == 0)
                    continue;
                lenghth = TextRenderer.MeasureText(s, boxMessege.Font);
                if (lenghth.Width + 120 > right)
                    right = lenghth.Width + 120;
            }

            // bottum is the form height. Only the last non-empty line's height is multiplied by
            // the entry count, so trailing empty entries add that same height.
            var bottum = msg.Length * lenghth.Height + 125;
            // Same 210 by 130 minimum as the one-argument overload.
            if (right < 210)
                right = 210;
            if (bottum < 130)
                bottum = 130;
            box.Size = new Size(right, bottum);
            box.AutoSize = false;
            box.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            box.StartPosition = FormStartPosition.CenterParent;
            boxMessege.TextAlign = ContentAlignment.MiddleLeft;
            boxMessege.RightToLeft = RightToLeft.Yes;
            boxMessege.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxMessege.BackColor = Color.Transparent;
            box.Controls.Add(boxMessege);
            // top is the label's Y offset. Two 13-pixel lines give (60 - 26) / 2 = 17, and any
            // block of 40 pixels or more is clamped to 10.
            var top = (60 - msg.Length * lenghth.Height) / 2;
            if (top < 10)
                top = 10;
            boxMessege.Location = new Point { X = 15, Y = top };


            boxButtons = new Button[1];
            boxButtons[0] = new Button
            {
                Text = "تایید",
                DialogResult = DialogResult.OK,
                Image = Properties.Resources.ok.ToBitmap(),
                Size = new Size(100, 30)
            };
            box.Controls.Add(boxButtons[0]);
            // Placed on the midline, 90 pixels above the bottom, after box.Size has been set
            // above.
            boxButtons[0].Location = new Point(box.Width / 2 - 50, box.Height - 90);
            boxButtons[0].Anchor = AnchorStyles.Bottom;
            boxButtons[0].UseVisualStyleBackColor = true;
            boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
            boxButtons[0].Click += FarsiMessegeBox_Click;

            box.FormClosing += Box_FormClosing;
            box.Shown += Box_Shown;

            System.Media.SystemSounds.Asterisk.Play();
            box.ShowDialog();
            return result;
        }

        /// <summary>
        /// Adds a choice of button set. Unlike the shorter overloads, the Tahoma font is assigned
        /// before the text is measured. Each standard case sets the size, builds its buttons, plays
        /// the Asterisk sound and shows the dialog itself. No standard case sets the label's
        /// location, so it keeps its default position.
        /// </summary>
        public static DialogResult Show(string messege, string title, FMessageBoxButtons fMessageBoxButtons)
        {
            messege = messege.Replace(".", ".\n");
            box = new Form();
            boxMessege = new Label
            {
                AutoSize = true,
                Text = messege
            };

            box.BackColor = Color.AliceBlue;
            box.RightToLeft = RightToLeft.Yes;
            box.RightToLeftLayout = true;
            box.AutoSize = false;
            box.Text = title;
            box.ShowInTaskbar = false;

            box.AutoSize = false;
            box.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            box.StartPosition = FormStartPosition.CenterParent;
            boxMessege.TextAlign = ContentAlignment.MiddleLeft;
            boxMessege.RightToLeft = RightToLeft.Yes;
            boxMessege.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxMessege.BackColor = Color.Transparent;
            box.Controls.Add(boxMessege);

            // Both handlers are attached before the switch, so every case that shows the dialog
            // has the fallback and the flag reset in place.
            box.FormClosing += Box_FormClosing;
            box.Shown += Box_Shown;

            // Measures with the Tahoma font assigned above. The width rule is the widest line plus
            // 120, the same as in the other overloads.
            var msg = boxMessege.Text.Split('\n');
            var length = TextRenderer.MeasureText(msg[0], boxMessege.Font);
            var width = length.Width + 120;
            foreach (var t in msg)
            {
                if (t.Length == 0)
                    continue;
                length = TextRenderer.MeasureText(t, boxMessege.Font);
                if (length.Width + 120 > width)
                    width = length.Width + 120;
            }

            // heigth counts every split entry, including an empty trailing one, at the last
            // measured line height, plus 125.
            var heigth = msg.Length * length.Height + 125;
            switch (fMessageBoxButtons)
            {
                // The one-button layout keeps the 210 by 130 minimum of the shorter overloads.
                case FMessageBoxButtons.OK:
                    if (width < 210)
                        width = 210;
                    if (heigth < 130)
                        heigth = 130;
                    box.Size = new Size(width, heigth);

                    boxButtons = new Button[1];

                    boxButtons[0] = new Button
                    {
                        Text = "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    // A single button centred on the midline, 90 pixels above the form's bottom
                    // edge.
                    boxButtons[0].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;

                    System.Media.SystemSounds.Asterisk.Play();
                    box.ShowDialog();
                    return result;

                // Two 100-pixel buttons need a wider minimum, so the width is raised to at least
                // 300.
                case FMessageBoxButtons.OKCancel:
                    if (width < 300)
                        width = 300;
                    if (heigth < 130)
                        heigth = 130;
                    box.Size = new Size(width, heigth);

                    boxButtons = new Button[2];

                    boxButtons[0] = new Button
                    {
                        Text = "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap()
                    };

                    boxButtons[0].Size = new Size(100, 30);
                    box.Controls.Add(boxButtons[0]);
                    // The first button starts 110 pixels before the midline and the second starts
                    // 10 pixels after it. That gives two 100-pixel buttons with a 20-pixel gap,
                    // centred on box.Width / 2. Under the mirrored layout, OK ends up on the
                    // right.
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    // The Cancel button carries DialogResult.Cancel. Its fixed caption is what
                    // both the Click handler and Box_FormClosing compare against.
                    boxButtons[1] = new Button
                    {
                        Text = "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap()
                    };

                    boxButtons[1].Size = new Size(100, 30);
                    box.Controls.Add(boxButtons[1]);
                    // Mirror image of the OK position: it starts 10 pixels past the midline, so
                    // the pair is symmetric around it.
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;

                    System.Media.SystemSounds.Asterisk.Play();
                    box.ShowDialog();
                    return result;

                // Same geometry as OKCancel, with Yes and No results instead.
                case FMessageBoxButtons.YesNo:
                    if (width < 300)
                        width = 300;
                    if (heigth < 130)
                        heigth = 130;
                    box.Size = new Size(width, heigth);

                    boxButtons = new Button[2];

                    boxButtons[0] = new Button
                    {
                        Text = "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    // The No caption is the last one the Click handler checks, and its match gives
                    // DialogResult.No.
                    boxButtons[1] = new Button
                    {
                        Text = "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;

                    System.Media.SystemSounds.Asterisk.Play();
                    box.ShowDialog();


                    return result;

                // Three buttons raise the minimum width to 370. At that width the three buttons
                // start at 25, 135 and 245, measured from the mirrored edge.
                case FMessageBoxButtons.YesNoCancel:
                    if (width < 370)
                        width = 370;
                    if (heigth < 130)
                        heigth = 130;
                    box.Size = new Size(width, heigth);

                    boxButtons = new Button[3];

                    boxButtons[0] = new Button
                    {
                        Text = "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    // The three buttons start 160 before the midline, 50 before it and 60 after
                    // it. That makes three 100-pixel buttons with 10-pixel gaps, spanning 320
                    // pixels centred on box.Width / 2.
                    boxButtons[0].Location = new Point(box.Width / 2 - 160, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;

                    boxButtons[1] = new Button
                    {
                        Text = "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    // The middle button uses the same offset as a lone button, so it sits exactly
                    // on the midline.
                    boxButtons[1].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;


                    boxButtons[2] = new Button
                    {
                        Text = "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[2]);
                    // The rightmost offset of +60 ends 160 pixels past the midline, balancing the
                    // first button's -160.
                    boxButtons[2].Location = new Point(box.Width / 2 + 60, box.Height - 90);
                    boxButtons[2].Anchor = AnchorStyles.Bottom;
                    boxButtons[2].UseVisualStyleBackColor = true;
                    boxButtons[2].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[2].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[2].Click += FarsiMessegeBox_Click;

                    // Every standard button layout plays the same Asterisk sound, because this
                    // overload takes no icon.
                    System.Media.SystemSounds.Asterisk.Play();
                    box.ShowDialog();
                    return result;

                // Reached by CustomeButtons or any value outside the enum. No buttons are built
                // and no dialog is shown; only the label's vertical offset is computed, and the
                // method falls through to return Cancel.
                default:
                    var top = (60 - msg.Length * length.Height) / 2;
                    if (top < 10)
                        top = 10;
                    boxMessege.Location = new Point(15, top);
                    break;
            }


            // Returned only through the default branch. Every standard case returns result from
            // inside the switch.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Adds an icon. Here each button case only builds its layout and breaks. The icon switch
        /// afterwards positions the controls, picks the image, plays the matching sound through
        /// PlaySound and shows the dialog. Minimum sizes are larger than in the icon-less
        /// overloads: 150 high, and 260 wide for a single button.
        /// </summary>
        public static DialogResult Show(string messege, string title, FMessageBoxButtons fMessageBoxButtons,
            FMessageBoxIcon fMessageBoxIcon)
        {
            messege = messege.Replace(".", ".\n");
            box = new Form();
            boxMessege = new Label();
            // The icon box is a fixed 50 by 50. The picture is assigned to Image later, once the
            // icon switch has chosen it.
            boxIcon = new PictureBox
            {
                BackgroundImageLayout = ImageLayout.Center,
                Size = new Size(50, 50)
            };

            // Added before the label and the buttons, so it is the first control in the form's
            // collection.
            box.Controls.Add(boxIcon);

            boxMessege.AutoSize = true;
            boxMessege.Text = messege;

            box.BackColor = Color.AliceBlue;
            box.RightToLeft = RightToLeft.Yes;
            box.RightToLeftLayout = true;
            box.AutoSize = false;
            box.Text = title;
            box.ShowInTaskbar = false;

            box.AutoSize = false;
            box.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            box.StartPosition = FormStartPosition.CenterParent;
            boxMessege.TextAlign = ContentAlignment.MiddleLeft;
            boxMessege.RightToLeft = RightToLeft.Yes;
            boxMessege.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxMessege.BackColor = Color.Transparent;
            box.Controls.Add(boxMessege);

            box.FormClosing += Box_FormClosing;
            box.Shown += Box_Shown;

            // Measures after Tahoma is set, exactly as in the three-argument overload.
            var msg = boxMessege.Text.Split('\n');
            var length = TextRenderer.MeasureText(msg[0], boxMessege.Font);
            var width = length.Width + 120;
            foreach (var s in msg)
            {
                if (s.Length == 0)
                    continue;
                length = TextRenderer.MeasureText(s, boxMessege.Font);
                if (length.Width + 120 > width)
                    width = length.Width + 120;
            }

            // The height rule is the same, with a 150 minimum applied in each case below.
            var height = msg.Length * length.Height + 125;

            switch (fMessageBoxButtons)
            {
                // A single button with an icon needs at least 260 by 150, compared with 210 by 130
                // without one.
                case FMessageBoxButtons.OK:
                    if (width < 260)
                        width = 260;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[1];

                    boxButtons[0] = new Button
                    {
                        Text = "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    // Centred on the midline, using the box.Size set two lines above.
                    boxButtons[0].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;
                    break;

                // The two-button minimum width stays at 300, and the height is raised to at least
                // 150 for the icon row.
                case FMessageBoxButtons.OKCancel:
                    if (width < 300)
                        width = 300;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[2];

                    boxButtons[0] = new Button
                    {
                        Text = "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    // Same pair geometry as before: offsets of -110 and +10 leave a 20-pixel gap
                    // centred on the midline.
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    boxButtons[1] = new Button
                    {
                        Text = "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;
                    break;

                // The Yes/No pair uses the same minimum size and offsets as OK/Cancel.
                case FMessageBoxButtons.YesNo:
                    if (width < 300)
                        width = 300;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[2];

                    boxButtons[0] = new Button
                    {
                        Text = "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    // Yes takes the -110 slot, which the mirrored layout shows on the right.
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    boxButtons[1] = new Button
                    {
                        Text = "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;
                    break;

                // The three-button layout keeps its 370-pixel minimum width, with the taller 150
                // minimum height.
                case FMessageBoxButtons.YesNoCancel:
                    if (width < 370)
                        width = 370;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[3];

                    boxButtons[0] = new Button
                    {
                        Text = "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    // Buttons start at offsets -160, -50 and +60 from the midline, spanning 320
                    // pixels with 10-pixel gaps.
                    boxButtons[0].Location = new Point(box.Width / 2 - 160, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;

                    boxButtons[1] = new Button
                    {
                        Text = "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;


                    boxButtons[2] = new Button
                    {
                        Text = "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[2]);
                    boxButtons[2].Location = new Point(box.Width / 2 + 60, box.Height - 90);
                    boxButtons[2].Anchor = AnchorStyles.Bottom;
                    boxButtons[2].UseVisualStyleBackColor = true;
                    boxButtons[2].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[2].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[2].Click += FarsiMessegeBox_Click;
                    break;
            }

            // The same 60-pixel band centring, with a floor of 10, runs after the switch for every
            // layout.
            var top = (60 - msg.Length * length.Height) / 2;
            if (top < 10)
                top = 10;
            // The icon sits at (5,10) from the right-hand edge, and the message starts at X=60.
            // That leaves the 50-pixel icon column plus a 5-pixel gap clear.
            boxIcon.Location = new Point(5, 10);
            boxMessege.Location = new Point(60, top);

            // Each matching case sets the bitmap, plays the sound for that icon and opens the
            // dialog. The Warning name equals Exclamation, so it takes the Exclamation branch.
            switch (fMessageBoxIcon)
            {
                case FMessageBoxIcon.Error:
                    boxIcon.Image = Properties.Resources.error.ToBitmap();
                    // Plays the Hand sound. PlaySound maps each icon value to a SystemSounds
                    // entry.
                    PlaySound(FMessageBoxIcon.Error);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Exclamation:
                    boxIcon.Image = Properties.Resources.exclamtion.ToBitmap();
                    PlaySound(FMessageBoxIcon.Exclamation);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Information:
                    boxIcon.Image = Properties.Resources.information.ToBitmap();
                    PlaySound(FMessageBoxIcon.Information);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Question:
                    boxIcon.Image = Properties.Resources.question.ToBitmap();
                    PlaySound(FMessageBoxIcon.Question);
                    box.ShowDialog();
                    return result;

                // Nulls the picture and skips PlaySound, so this dialog opens silently. The
                // icon-less overloads, by contrast, always play Asterisk.
                case FMessageBoxIcon.None:
                    boxIcon.Image = null;
                    box.ShowDialog();
                    return result;
            }

            // Reached only when the icon value is outside the enum. The form has been built but is
            // never shown, and the method returns Cancel.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Builds the same layouts as the four-argument overload and also sets an AcceptButton.
        /// Enter then clicks the chosen button, which goes through the Click handler just like a
        /// mouse click.
        /// </summary>
        public static DialogResult Show(string messege, string title, FMessageBoxButtons fMessageBoxButtons,
            FMessageBoxIcon fMessageBoxIcon, FMessageBoxDefaultButton fMessageBoxDefaultButton)
        {
            messege = messege.Replace(".", ".\n");
            box = new Form();
            boxMessege = new Label();
            boxIcon = new PictureBox
            {
                BackgroundImageLayout = ImageLayout.Center,
                Size = new Size(50, 50)
            };
            box.Controls.Add(boxIcon);

            boxMessege.AutoSize = true;
            boxMessege.Text = messege;

            box.BackColor = Color.AliceBlue;
            box.RightToLeft = RightToLeft.Yes;
            box.RightToLeftLayout = true;
            box.AutoSize = false;
            box.Text = title;
            box.ShowInTaskbar = false;

            box.AutoSize = false;
            box.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            box.StartPosition = FormStartPosition.CenterParent;
            boxMessege.TextAlign = ContentAlignment.MiddleLeft;
            boxMessege.RightToLeft = RightToLeft.Yes;
            boxMessege.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxMessege.BackColor = Color.Transparent;
            box.Controls.Add(boxMessege);

            box.FormClosing += Box_FormClosing;
            box.Shown += Box_Shown;

            var msg = boxMessege.Text.Split('\n');
            var length = TextRenderer.MeasureText(msg[0], boxMessege.Font);
            var width = length.Width + 120;
            foreach (var s in msg)
            {
                if (s.Length == 0)
                    continue;
                length = TextRenderer.MeasureText(s, boxMessege.Font);
                if (length.Width + 120 > width)
                    width = length.Width + 120;
            }

            var height = msg.Length * length.Height + 125;

            switch (fMessageBoxButtons)
            {
                case FMessageBoxButtons.OK:
                    if (width < 260)
                        width = 260;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[1];

                    boxButtons[0] = new Button
                    {
                        Text = "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;
                    // In the single-button layout, only Button1 sets AcceptButton, and Select is
                    // not called. Any other value leaves Enter with no button to press.
                    if (fMessageBoxDefaultButton == FMessageBoxDefaultButton.Button1)
                        box.AcceptButton = boxButtons[0];

                    break;

                case FMessageBoxButtons.OKCancel:
                    if (width < 300)
                        width = 300;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[2];

                    boxButtons[0] = new Button
                    {
                        Text = "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    boxButtons[1] = new Button
                    {
                        Text = "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;
                    // Button1 and Button2 choose the first or second button. Button3 matches
                    // neither case, so no AcceptButton is set.
                    switch (fMessageBoxDefaultButton)
                    {
                        case FMessageBoxDefaultButton.Button1:
                            box.AcceptButton = boxButtons[0];
                            // Select is called on the chosen button as well as naming it the
                            // form's AcceptButton.
                            boxButtons[0].Select();
                            break;

                        case FMessageBoxDefaultButton.Button2:
                            // Makes Cancel the Enter target. Its Click then writes Cancel, just as
                            // a mouse click would.
                            box.AcceptButton = boxButtons[1];
                            boxButtons[1].Select();
                            break;
                    }

                    break;

                case FMessageBoxButtons.YesNo:
                    if (width < 300)
                        width = 300;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[2];

                    boxButtons[0] = new Button
                    {
                        Text = "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    boxButtons[1] = new Button
                    {
                        Text = "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;

                    // Same default-button mapping as OKCancel: Button1 picks Yes and Button2 picks
                    // No.
                    switch (fMessageBoxDefaultButton)
                    {
                        case FMessageBoxDefaultButton.Button1:
                            box.AcceptButton = boxButtons[0];
                            boxButtons[0].Select();
                            break;

                        case FMessageBoxDefaultButton.Button2:
                            box.AcceptButton = boxButtons[1];
                            boxButtons[1].Select();
                            break;
                    }

                    break;

                case FMessageBoxButtons.YesNoCancel:
                    if (width < 370)
                        width = 370;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[3];

                    boxButtons[0] = new Button
                    {
                        Text = "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 160, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;

                    boxButtons[1] = new Button
                    {
                        Text = "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;


                    boxButtons[2] = new Button
                    {
                        Text = "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[2]);
                    boxButtons[2].Location = new Point(box.Width / 2 + 60, box.Height - 90);
                    boxButtons[2].Anchor = AnchorStyles.Bottom;
                    boxButtons[2].UseVisualStyleBackColor = true;
                    boxButtons[2].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[2].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[2].Click += FarsiMessegeBox_Click;
                    // In the three-button layout, Button3 and any other value reach the default
                    // branch and pick Cancel.
                    switch (fMessageBoxDefaultButton)
                    {
                        case FMessageBoxDefaultButton.Button1:
                            box.AcceptButton = boxButtons[0];
                            boxButtons[0].Select();
                            break;

                        case FMessageBoxDefaultButton.Button2:
                            box.AcceptButton = boxButtons[1];
                            boxButtons[1].Select();
                            break;

                        default:
                            box.AcceptButton = boxButtons[2];
                            boxButtons[2].Select();
                            break;
                    }

                    break;
            }

            // The label's offset is computed once after the switch, the same way for every layout.
            var top = (60 - msg.Length * length.Height) / 2;
            if (top < 10)
                top = 10;
            // The icon and the message use the same fixed positions as in the four-argument
            // overload.
            boxIcon.Location = new Point(5, 10);
            boxMessege.Location = new Point(60, top);

            // Same icon handling as in the four-argument overload. The AcceptButton chosen above
            // is already in place when ShowDialog runs.
            switch (fMessageBoxIcon)
            {
                case FMessageBoxIcon.Error:
                    boxIcon.Image = Properties.Resources.error.ToBitmap();
                    PlaySound(FMessageBoxIcon.Error);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Exclamation:
                    boxIcon.Image = Properties.Resources.exclamtion.ToBitmap();
                    PlaySound(FMessageBoxIcon.Exclamation);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Information:
                    boxIcon.Image = Properties.Resources.information.ToBitmap();
                    PlaySound(FMessageBoxIcon.Information);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Question:
                    boxIcon.Image = Properties.Resources.question.ToBitmap();
                    PlaySound(FMessageBoxIcon.Question);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.None:
                    boxIcon.Image = null;
                    box.ShowDialog();
                    return result;
            }

            // Reached only for an icon value outside the enum. In that case no dialog is shown.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Like the five-argument overload, but each button takes its caption from buttonsText by
        /// position. When the list is too short it falls back to the fixed Persian label: with
        /// ["Retry"] and OKCancel, the buttons read Retry and the fixed cancel label. The list is
        /// kept in buttonTextList so the handlers can map captions back to results. A null list
        /// throws at the first caption lookup in any standard layout.
        /// </summary>
        public static DialogResult Show(string messege, string title, FMessageBoxButtons fMessageBoxButtons,
            FMessageBoxIcon fMessageBoxIcon, FMessageBoxDefaultButton fMessageBoxDefaultButton,
            List<string> buttonsText)
        {
            // Stored before any button exists, so the Click handler compares against this call's
            // captions. The list object itself is kept, so later changes by the caller are also
            // seen.
            buttonTextList = buttonsText;

            messege = messege.Replace(".", ".\n");
            box = new Form();
            boxMessege = new Label();
            boxIcon = new PictureBox
            {
                BackgroundImageLayout = ImageLayout.Center,
                Size = new Size(50, 50)
            };
            box.Controls.Add(boxIcon);

            boxMessege.AutoSize = true;
            boxMessege.Text = messege;

            box.BackColor = Color.AliceBlue;
            box.RightToLeft = RightToLeft.Yes;
            box.RightToLeftLayout = true;
            box.AutoSize = false;
            box.Text = title;
            box.ShowInTaskbar = false;

            box.AutoSize = false;
            box.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            box.StartPosition = FormStartPosition.CenterParent;
            boxMessege.TextAlign = ContentAlignment.MiddleLeft;
            boxMessege.RightToLeft = RightToLeft.Yes;
            boxMessege.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            boxMessege.BackColor = Color.Transparent;
            box.Controls.Add(boxMessege);

            box.FormClosing += Box_FormClosing;
            box.Shown += Box_Shown;

            var msg = boxMessege.Text.Split('\n');
            var length = TextRenderer.MeasureText(msg[0], boxMessege.Font);
            var width = length.Width + 120;
            foreach (var s in msg)
            {
                if (s.Length == 0)
                    continue;
                length = TextRenderer.MeasureText(s, boxMessege.Font);
                if (length.Width + 120 > width)
                    width = length.Width + 120;
            }

            var height = msg.Length * length.Height + 125;

            switch (fMessageBoxButtons)
            {
                case FMessageBoxButtons.OK:
                    if (width < 260)
                        width = 260;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[1];

                    // With an empty list, the fixed OK label is used. A custom first caption maps
                    // back to OK in the Click handler through the button's own DialogResult,
                    // unless it equals a fixed label that the handler checks first.
                    boxButtons[0] = new Button
                    {
                        Text = buttonsText.Count > 0 ? buttonsText[0] : "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;
                    // As in the five-argument overload, only Button1 makes this lone button the
                    // AcceptButton.
                    if (fMessageBoxDefaultButton == FMessageBoxDefaultButton.Button1)
                        box.AcceptButton = boxButtons[0];

                    break;

                case FMessageBoxButtons.OKCancel:
                    if (width < 300)
                        width = 300;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[2];

                    // The first caption is taken when the list has at least one entry.
                    boxButtons[0] = new Button
                    {
                        Text = buttonsText.Count > 0 ? buttonsText[0] : "تایید",
                        DialogResult = DialogResult.OK,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    // The second caption applies only when the list holds two or more entries. A
                    // custom caption here maps back through the button's own DialogResult, which
                    // is Cancel.
                    boxButtons[1] = new Button
                    {
                        Text = buttonsText.Count > 1 ? buttonsText[1] : "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;
                    switch (fMessageBoxDefaultButton)
                    {
                        case FMessageBoxDefaultButton.Button1:
                            box.AcceptButton = boxButtons[0];
                            boxButtons[0].Select();
                            break;

                        case FMessageBoxDefaultButton.Button2:
                            box.AcceptButton = boxButtons[1];
                            boxButtons[1].Select();
                            break;
                    }

                    break;

                case FMessageBoxButtons.YesNo:
                    if (width < 300)
                        width = 300;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[2];

                    // The Yes caption can be replaced. If a custom caption matches index 0, the
                    // Click handler returns this button's DialogResult.Yes.
                    boxButtons[0] = new Button
                    {
                        Text = buttonsText.Count > 0 ? buttonsText[0] : "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 110, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;


                    // A custom second caption returns DialogResult.No through the button. Without
                    // one, the fixed No label is matched by the handler's last check.
                    boxButtons[1] = new Button
                    {
                        Text = buttonsText.Count > 1 ? buttonsText[1] : "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 + 10, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;

                    switch (fMessageBoxDefaultButton)
                    {
                        case FMessageBoxDefaultButton.Button1:
                            box.AcceptButton = boxButtons[0];
                            boxButtons[0].Select();
                            break;

                        case FMessageBoxDefaultButton.Button2:
                            box.AcceptButton = boxButtons[1];
                            boxButtons[1].Select();
                            break;
                    }

                    break;

                case FMessageBoxButtons.YesNoCancel:
                    if (width < 370)
                        width = 370;
                    if (height < 150)
                        height = 150;
                    box.Size = new Size(width, height);
                    boxButtons = new Button[3];

                    // In the three-button layout, list entries 0, 1 and 2 caption Yes, No and
                    // Cancel in that order.
                    boxButtons[0] = new Button
                    {
                        Text = buttonsText.Count > 0 ? buttonsText[0] : "بله",
                        DialogResult = DialogResult.Yes,
                        Image = Properties.Resources.ok.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[0]);
                    boxButtons[0].Location = new Point(box.Width / 2 - 160, box.Height - 90);
                    boxButtons[0].Anchor = AnchorStyles.Bottom;
                    boxButtons[0].UseVisualStyleBackColor = true;
                    boxButtons[0].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[0].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[0].Click += FarsiMessegeBox_Click;

                    boxButtons[1] = new Button
                    {
                        Text = buttonsText.Count > 1 ? buttonsText[1] : "خیر",
                        DialogResult = DialogResult.No,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[1]);
                    boxButtons[1].Location = new Point(box.Width / 2 - 50, box.Height - 90);
                    boxButtons[1].Anchor = AnchorStyles.Bottom;
                    boxButtons[1].UseVisualStyleBackColor = true;
                    boxButtons[1].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[1].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[1].Click += FarsiMessegeBox_Click;


                    // A third custom caption is mapped to Cancel explicitly by the Click handler,
                    // rather than through the button's DialogResult.
                    boxButtons[2] = new Button
                    {
                        Text = buttonsText.Count > 2 ? buttonsText[2] : "لغو",
                        DialogResult = DialogResult.Cancel,
                        Image = Properties.Resources.cancel.ToBitmap(),
                        Size = new Size(100, 30)
                    };
                    box.Controls.Add(boxButtons[2]);
                    boxButtons[2].Location = new Point(box.Width / 2 + 60, box.Height - 90);
                    boxButtons[2].Anchor = AnchorStyles.Bottom;
                    boxButtons[2].UseVisualStyleBackColor = true;
                    boxButtons[2].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    boxButtons[2].ImageAlign = ContentAlignment.MiddleLeft;
                    boxButtons[2].Click += FarsiMessegeBox_Click;
                    // Same default-button mapping as in the five-argument overload, with Cancel as
                    // the fallback.
                    switch (fMessageBoxDefaultButton)
                    {
                        case FMessageBoxDefaultButton.Button1:
                            box.AcceptButton = boxButtons[0];
                            boxButtons[0].Select();
                            break;

                        case FMessageBoxDefaultButton.Button2:
                            box.AcceptButton = boxButtons[1];
                            boxButtons[1].Select();
                            break;

                        default:
                            box.AcceptButton = boxButtons[2];
                            boxButtons[2].Select();
                            break;
                    }

                    break;
            }

            // Label offset within the 60-pixel top band, with a minimum of 10.
            var top = (60 - msg.Length * length.Height) / 2;
            if (top < 10)
                top = 10;
            // Same fixed icon and message positions as the other icon-taking overloads.
            boxIcon.Location = new Point(5, 10);
            boxMessege.Location = new Point(60, top);

            // Shows the dialog with the chosen icon and sound. The custom captions do not change
            // which icon or sound is used.
            switch (fMessageBoxIcon)
            {
                case FMessageBoxIcon.Error:
                    boxIcon.Image = Properties.Resources.error.ToBitmap();
                    PlaySound(FMessageBoxIcon.Error);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Exclamation:
                    boxIcon.Image = Properties.Resources.exclamtion.ToBitmap();
                    PlaySound(FMessageBoxIcon.Exclamation);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Information:
                    boxIcon.Image = Properties.Resources.information.ToBitmap();
                    PlaySound(FMessageBoxIcon.Information);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.Question:
                    boxIcon.Image = Properties.Resources.question.ToBitmap();
                    PlaySound(FMessageBoxIcon.Question);
                    box.ShowDialog();
                    return result;

                case FMessageBoxIcon.None:
                    boxIcon.Image = null;
                    box.ShowDialog();
                    return result;
            }

            // Returned only for an icon value outside the enum, without the dialog being shown.
            return DialogResult.Cancel;
        }


        /// <summary>
        /// Maps a clicked button to a result mostly by comparing its visible text. The fixed labels
        /// "تایید", "لغو" and "بله" are checked first. The first two custom labels then take the
        /// result from the button's own DialogResult, and the third gives Cancel. "خیر" is checked
        /// last. If no rule matches, the result keeps its previous value.
        /// </summary>
        private static void FarsiMessegeBox_Click(object sender, EventArgs e)
        {
            // Raised before the form finishes closing, so Box_FormClosing sees the flag and leaves
            // this result untouched.
            buttonIsClicked = true;
            // sender is always one of boxButtons, since only those buttons subscribe. A custom
            // caption equal to a fixed label is caught by the fixed-label checks first.
            if (((Control)sender).Text == "تایید")
                result = DialogResult.OK;
            else if (((Control)sender).Text == "لغو")
                result = DialogResult.Cancel;
            else if (((Control)sender).Text == "بله")
                result = DialogResult.Yes;
            else if (buttonTextList?.Count > 0 &&
                     ((Control)sender).Text == buttonTextList[0])
                result = ((Button)sender).DialogResult;
            else if (buttonTextList?.Count > 1 &&
                     ((Control)sender).Text == buttonTextList[1])
                result = ((Button)sender).DialogResult;
            else if (buttonTextList?.Count > 2 &&
                     ((Control)sender).Text == buttonTextList[2])
                result = DialogResult.Cancel;
            else if (((Control)sender).Text == "خیر")
                result = DialogResult.No;
        }

        /// <summary>
        /// Supplies a result only when no button was clicked after the dialog appeared, such as a
        /// close from the title bar. Three buttons give Cancel. Two buttons give Cancel or No
        /// depending on the second caption. One button gives OK.
        /// </summary>
        private static void Box_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A clicked button has already written result, so returning here keeps that answer.
            if (buttonIsClicked) return;
            // A three-button dialog is always YesNoCancel, so closing it from the title bar
            // answers Cancel.
            if (boxButtons.Length == 3)
                result = DialogResult.Cancel;
            else if (boxButtons.Length == 2 ||
                     (buttonTextList?.Count > 1 &&
                      ((Control)sender).Text == buttonTextList[1]))
            {
                // The second button's caption decides the result. The fixed cancel label means
                // OKCancel and answers Cancel; any other caption answers No.
                if (boxButtons[1].Text == "لغو")
                    result = DialogResult.Cancel;
                else
                    result = DialogResult.No;
            }
            else
                result = DialogResult.OK;
        }

        /// <summary>
        /// Runs once the dialog first appears, before the user can click anything. That way a flag
        /// left true by the previous dialog cannot stop this dialog's closing fallback.
        /// </summary>
        private static void Box_Shown(object sender, EventArgs e)
        {
            buttonIsClicked = false;
        }

        /// <summary>
        /// Maps each icon to a system sound: Error to Hand, Exclamation to Exclamation, and both
        /// Information and Question to Asterisk.
        /// </summary>
        private static void PlaySound(FMessageBoxIcon icon)
        {
            // Starts as null, so None, or any value outside the enum, leaves nothing to play.
            System.Media.SystemSound sound = null;
            switch (icon)
            {
                case FMessageBoxIcon.Error:
                    sound = System.Media.SystemSounds.Hand;
                    break;
                case FMessageBoxIcon.Exclamation:
                    sound = System.Media.SystemSounds.Exclamation;
                    break;
                case FMessageBoxIcon.Information:
                    sound = System.Media.SystemSounds.Asterisk;
                    break;
                case FMessageBoxIcon.Question:
                    sound = System.Media.SystemSounds.Asterisk;
                    break;
            }

            // The null-conditional call makes an unmapped icon silent instead of throwing.
            sound?.Play();
        }
    }
}
