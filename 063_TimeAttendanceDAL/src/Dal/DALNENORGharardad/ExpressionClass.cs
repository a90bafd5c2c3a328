using System.Collections.Generic;
using System.Text;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>
    /// A contract line's formula made ready for FormulaList: up to three parts separated by ';' (a conditional: a
    /// negative first part selects the second, otherwise the third), each turned from its written (infix) order into
    /// suffix order. Operands are numbers or bracketed names ("[SumKarkerd]"); operators are + - * / with ( ).
    /// </summary>
    public class ExpressionClass
    {
        public ExpressionClass(string formula)
        {
            var parts = (formula ?? "").Split(';');
            InwardExpFirst = ToSuffix(parts[0]);
            if (parts.Length > 1) InwardExpSecond = ToSuffix(parts[1]);
            if (parts.Length > 2) InwardExpThird = ToSuffix(parts[2]);
            Result = true;
            foreach (var part in parts)
            {
                ErrorMsg = Check(part);
                if (ErrorMsg != "") { Result = false; break; }
            }
        }

        /// <summary>False when a part is empty, its brackets don't pair, or an operator lacks an operand.</summary>
        public bool Result { get; }

        /// <summary>Why the formula is not valid; empty when Result is true.</summary>
        public string ErrorMsg { get; } = "";

        private static string Check(string infix)
        {
            int depth = 0;
            foreach (var token in Tokens(infix))
                if ((depth += token == "(" ? 1 : token == ")" ? -1 : 0) < 0)
                    break;
            if (depth != 0) return "پرانتزهای فرمول جفت نیستند";
            int operands = 0;
            foreach (var token in ToSuffix(infix))
                if ((operands += Rank(token) > 0 ? -1 : 1) < 1)
                    return "عملگر بدون عملوند در فرمول است";
            return operands == 1 ? "" : "فرمول ناقص است";
        }

        public List<string> InwardExpFirst { get; }
        public List<string> InwardExpSecond { get; }
        public List<string> InwardExpThird { get; }

        private static int Rank(string op) => op == "*" || op == "/" ? 2 : op == "+" || op == "-" ? 1 : 0;

        /// <summary>Shunting-yard: operands go out in order, an operator waits until one of lower rank comes.</summary>
        private static List<string> ToSuffix(string infix)
        {
            var output = new List<string>();
            var operators = new Stack<string>();
            foreach (var token in Tokens(infix))
            {
                if (token == "(")
                    operators.Push(token);
                else if (token == ")")
                {
                    while (operators.Count > 0 && operators.Peek() != "(")
                        output.Add(operators.Pop());
                    if (operators.Count > 0) operators.Pop();
                }
                else if (Rank(token) > 0)
                {
                    while (operators.Count > 0 && Rank(operators.Peek()) >= Rank(token))
                        output.Add(operators.Pop());
                    operators.Push(token);
                }
                else
                    output.Add(token);
            }

            while (operators.Count > 0)
                output.Add(operators.Pop());
            return output;
        }

        private static IEnumerable<string> Tokens(string infix)
        {
            var operand = new StringBuilder();
            for (int i = 0; i < infix.Length; i++)
            {
                var c = infix[i];
                if (c == '[')
                {
                    int end = infix.IndexOf(']', i);
                    end = end < 0 ? infix.Length - 1 : end;
                    yield return infix.Substring(i, end - i + 1);
                    i = end;
                }
                else if ("+-*/()".IndexOf(c) >= 0 || char.IsWhiteSpace(c))
                {
                    if (operand.Length > 0) { yield return operand.ToString(); operand.Clear(); }
                    if (!char.IsWhiteSpace(c)) yield return c.ToString();
                }
                else
                    operand.Append(c);
            }

            if (operand.Length > 0)
                yield return operand.ToString();
        }
    }
}
