// Stand-in for the Softgroup.NetCalculator calculator control: a plain four-function calculator made of
// WinForms buttons and a result box, with a close button that raises CloseClick, and the expression
// reader that the cashier form uses (the constructor with text and IsLastSuffixMinimum).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Softgroup.NetCalculator
{
    public class NetCalculator : UserControl
    {
        public delegate void CloseClickEventHandler();

        /// <summary>Raised by the close button.</summary>
        public event CloseClickEventHandler CloseClick;

        private readonly Label _result = new Label();
        private readonly List<Button> _digits = new List<Button>();
        private readonly List<Button> _operators = new List<Button>();
        private readonly List<Button> _cancels = new List<Button>();
        private readonly List<double> _terms = new List<double>();

        private double _accumulator;
        private char _pending;
        private string _entry = "0";
        private bool _newEntry = true;
        private Color _buttonsBackColor = SystemColors.Control;
        private Color _operatorsForeColor = SystemColors.ControlText;
        private Color _cancelsForeColor = SystemColors.ControlText;

        /// <summary>Builds the calculator's keypad.</summary>
        public NetCalculator()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 6 };
            for (int i = 0; i < 4; i++) layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            for (int i = 0; i < 6; i++) layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / 6));

            _result.Dock = DockStyle.Fill;
            _result.TextAlign = ContentAlignment.MiddleRight;
            _result.BorderStyle = BorderStyle.Fixed3D;
            _result.Text = _entry;
            _result.MouseDown += (s, e) => OnMouseDown(e);
            _result.MouseMove += (s, e) => OnMouseMove(e);
            layout.Controls.Add(_result, 0, 0);
            layout.SetColumnSpan(_result, 3);
            AddButton(layout, "X", 3, 0, _cancels, () => CloseClick?.Invoke());

            string[,] keys =
            {
                { "C", "CE", "←", "/" },
                { "7", "8", "9", "*" },
                { "4", "5", "6", "-" },
                { "1", "2", "3", "+" },
                { "0", ".", "±", "=" },
            };
            for (int row = 0; row < 5; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    string key = keys[row, col];
                    if (char.IsDigit(key[0]) || key == ".")
                        AddButton(layout, key, col, row + 1, _digits, () => Digit(key));
                    else if (key == "C" || key == "CE" || key == "←")
                        AddButton(layout, key, col, row + 1, _cancels, () => Cancel(key));
                    else
                        AddButton(layout, key, col, row + 1, _operators, () => Operator(key[0]));
                }
            }
            Controls.Add(layout);
            Size = new Size(236, 316);
        }

        /// <summary>
        /// Reads the text as numbers joined by + - * / (Persian digits and any other characters between
        /// them are allowed) and keeps at most <paramref name="maxTerms"/> terms. With
        /// <paramref name="calculateDivrise"/> each run of * and / is first worked out into one term;
        /// without it every number is a term of its own. It reads only: no keypad is built.
        /// </summary>
        public NetCalculator(string expression, int maxTerms, bool calculateDivrise = true)
        {
            var numbers = new List<double>();
            var operators = new List<char>();
            string text = ToLatinDigits(expression ?? "");
            int i = 0;
            char lastOperator = '+';
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    int start = i;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    if (double.TryParse(text.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    {
                        if (numbers.Count > 0) operators.Add(lastOperator);
                        numbers.Add(value);
                        lastOperator = '+';
                    }
                    continue;
                }
                if (c == '+' || c == '-' || c == '*' || c == '/' || c == '×' || c == '÷')
                    lastOperator = c == '×' ? '*' : c == '÷' ? '/' : c;
                i++;
            }

            for (int n = 0; n < numbers.Count && _terms.Count < maxTerms; n++)
            {
                double term = numbers[n];
                while (calculateDivrise && n < operators.Count && (operators[n] == '*' || operators[n] == '/'))
                {
                    double next = numbers[n + 1];
                    term = operators[n] == '*' ? term * next : next == 0 ? double.NaN : term / next;
                    n++;
                }
                _terms.Add(term);
            }
        }

        /// <summary>True when the text gave at least one term and its last term is the smallest of them.</summary>
        public bool IsLastSuffixMinimum
        {
            get
            {
                if (_terms.Count == 0) return false;
                double last = _terms[_terms.Count - 1];
                foreach (var t in _terms)
                    if (t < last) return false;
                return true;
            }
        }

        #region Colours
        public Color ButtonsBackColor
        {
            get => _buttonsBackColor;
            set { _buttonsBackColor = value; Paint(_digits, b => b.BackColor = value); Paint(_operators, b => b.BackColor = value); Paint(_cancels, b => b.BackColor = value); }
        }

        public Color OperatorsForeColor
        {
            get => _operatorsForeColor;
            set { _operatorsForeColor = value; Paint(_operators, b => b.ForeColor = value); }
        }

        public Color CancelsForeColor
        {
            get => _cancelsForeColor;
            set { _cancelsForeColor = value; Paint(_cancels, b => b.ForeColor = value); }
        }

        public Color ResultBackColor
        {
            get => _result.BackColor;
            set => _result.BackColor = value;
        }

        public Color ResultForeColor
        {
            get => _result.ForeColor;
            set => _result.ForeColor = value;
        }
        #endregion

        #region Keypad
        private void AddButton(TableLayoutPanel layout, string text, int col, int row, List<Button> group, Action click)
        {
            var button = new Button { Text = text, Dock = DockStyle.Fill, Margin = new Padding(1), UseVisualStyleBackColor = false };
            button.Click += (s, e) => click();
            group.Add(button);
            layout.Controls.Add(button, col, row);
        }

        private static void Paint(List<Button> buttons, Action<Button> set)
        {
            foreach (var b in buttons) set(b);
        }

        private void Digit(string key)
        {
            if (_newEntry)
            {
                _entry = key == "." ? "0." : key;
                _newEntry = false;
            }
            else if (key != "." || !_entry.Contains("."))
            {
                _entry = _entry == "0" && key != "." ? key : _entry + key;
            }
            Display(_entry);
        }

        private void Cancel(string key)
        {
            if (key == "C")
            {
                _accumulator = 0;
                _pending = '\0';
            }
            if (key == "←" && !_newEntry && _entry.Length > 1)
            {
                _entry = _entry.Substring(0, _entry.Length - 1);
                Display(_entry);
                return;
            }
            _entry = "0";
            _newEntry = true;
            Display(_entry);
        }

        private void Operator(char op)
        {
            double value = double.Parse(_entry, CultureInfo.InvariantCulture);
            if (op == '±')
            {
                _entry = (-value).ToString(CultureInfo.InvariantCulture);
                Display(_entry);
                return;
            }
            if (!_newEntry || _pending == '\0')
            {
                _accumulator = _pending == '\0' ? value : Apply(_accumulator, _pending, value);
                _entry = _accumulator.ToString(CultureInfo.InvariantCulture);
            }
            _pending = op == '=' ? '\0' : op;
            _newEntry = true;
            Display(_entry);
        }

        private static double Apply(double left, char op, double right)
        {
            switch (op)
            {
                case '+': return left + right;
                case '-': return left - right;
                case '*': return left * right;
                case '/': return right == 0 ? double.NaN : left / right;
                default: return right;
            }
        }

        private void Display(string text)
        {
            if (text == "NaN") { _entry = "0"; _newEntry = true; }
            _result.Text = text == "NaN" ? "Error" : text;
        }
        #endregion

        private static string ToLatinDigits(string text)
        {
            var chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] >= '۰' && chars[i] <= '۹') chars[i] = (char)('0' + (chars[i] - '۰'));
                else if (chars[i] >= '٠' && chars[i] <= '٩') chars[i] = (char)('0' + (chars[i] - '٠'));
            }
            return new string(chars);
        }
    }
}
