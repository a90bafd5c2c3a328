using System;
using System.Text;
using System.Windows.Forms;

namespace AccountingUi.BarCode
{
    /// <summary>
    /// Tells a keyboard-wedge barcode reader from typing: the form hands it every KeyDown; characters that come
    /// in quick succession are collected, and an Enter that ends such a run raises <see cref="BarCodeDetectEvent"/>
    /// with the collected code. While a run is going on (second key or later) <see cref="Status"/> says so,
    /// so a form can ignore the keys as shortcuts.
    /// </summary>
    public class Input
    {
        public enum InputStatus
        {
            None = 0,
            Input1th = 1,
            Input2thOrLater = 2
        }

        public delegate void BarCodeDetectEventHandler(string barcode);

        public event BarCodeDetectEventHandler BarCodeDetectEvent;

        /// <summary>Longest pause between two keys of one scan.</summary>
        private static readonly TimeSpan MaxGap = TimeSpan.FromMilliseconds(50);
        /// <summary>Shortest code taken as a scan.</summary>
        private const int MinLength = 3;

        private readonly StringBuilder _buffer = new StringBuilder();
        private DateTime _lastKey = DateTime.MinValue;

        public InputStatus Status { get; private set; } = InputStatus.None;

        /// <summary>Whether Shift is held now (the scale sale opens its invoice without the cashier's default party).</summary>
        public static bool Shift => (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

        public void Reset()
        {
            _buffer.Clear();
            _lastKey = DateTime.MinValue;
            Status = InputStatus.None;
        }

        public void KeyDown(ref KeyEventArgs e)
        {
            if (e == null)
                return;
            var now = DateTime.Now;
            if (now - _lastKey > MaxGap)
            {
                _buffer.Clear();
                Status = InputStatus.None;
            }
            _lastKey = now;

            if (e.KeyCode == Keys.Enter)
            {
                var code = _buffer.ToString();
                var isScan = Status == InputStatus.Input2thOrLater && code.Length >= MinLength;
                Reset();
                if (isScan)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    BarCodeDetectEvent?.Invoke(code);
                }
                return;
            }

            var c = ToChar(e);
            if (c == null)
                return;
            _buffer.Append(c.Value);
            Status = _buffer.Length == 1 ? InputStatus.Input1th : InputStatus.Input2thOrLater;
        }

        private static char? ToChar(KeyEventArgs e)
        {
            if (e.Control || e.Alt)
                return null;
            var k = e.KeyCode;
            if (k >= Keys.D0 && k <= Keys.D9 && !e.Shift)
                return (char)('0' + (k - Keys.D0));
            if (k >= Keys.NumPad0 && k <= Keys.NumPad9)
                return (char)('0' + (k - Keys.NumPad0));
            if (k >= Keys.A && k <= Keys.Z)
                return e.Shift ? (char)('A' + (k - Keys.A)) : (char)('a' + (k - Keys.A));
            if (k == Keys.OemMinus || k == Keys.Subtract)
                return '-';
            if (k == Keys.OemPeriod || k == Keys.Decimal)
                return '.';
            return null;
        }
    }
}
