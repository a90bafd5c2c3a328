/*
 * Cycles a list of messages through the label, sliding each one in horizontally from a timer. On a
 * tick where the offset is at or past zero, the label loads the next message and its colour and
 * moves the offset back by the full width. On the other ticks it adds one pixel to the offset.
 * OnPaint shifts drawing by the offset, so each message crosses the label once before the next one
 * loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities;

namespace TimeAttendanceUI.Components
{
    /// <summary>
    /// A label that can begin scrolling itself
    /// </summary>
    public sealed class MarqueeLabel : Label
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public MarqueeLabel()
        {
            try
            {
                UseCompatibleTextRendering = true;
                // The timer starts here, so ticking begins even before MessageList is assigned.
                Timer = new Timer { Interval = Speed };
                Timer.Tick += Timer_Tick;
                Timer.Start();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        /// <summary>
        /// Scroll timer interval in milliseconds
        /// </summary>
        public int Speed { get; set; } = 15;

        /// <summary>
        /// Timer
        /// </summary>
        public Timer Timer { get; set; }

        /// <summary>
        /// List of messages to rotate
        /// </summary>
        public List<string> MessageList { get; set; }

        public List<Color> ColorList { get; set; }

        private int CurrentPosition { get; set; }

        private int IndexMessage { get; set; } = 0;

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Copying Speed every tick lets a changed Speed take effect on the next tick.
                Timer.Interval = Speed;

                if (CurrentPosition >= 0)
                {
                    //Rotate messages
                    if (MessageList == null || MessageList.Count == 0)
                        return;
                    // The modulo keeps the index valid if the list shrinks between ticks.
                    IndexMessage %= MessageList.Count;
                    Text = MessageList[IndexMessage];
                    // Any message without a matching entry in ColorList is drawn in black.
                    ForeColor = ColorList?.Count > IndexMessage ? ColorList[IndexMessage] : Color.Black;
                    IndexMessage = IndexMessage + 1;
                    if (Text.Trim() == "")
                    {
                        // A blank message leaves the offset at zero and skips Invalidate, so the
                        // next tick moves straight on to the next message.
                        CurrentPosition = 0;
                        return;
                    }
                    // With a width of 300 and Speed 15, a message needs 300 one-pixel ticks, about
                    // 4.5 seconds.
                    CurrentPosition = -Width;
                }
                else
                {
                    CurrentPosition += 1;
                }

                Invalidate();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                e.Graphics.TranslateTransform(CurrentPosition, 0);
                base.OnPaint(e);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                    Timer?.Dispose();
                Timer = null;
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
    }
}
