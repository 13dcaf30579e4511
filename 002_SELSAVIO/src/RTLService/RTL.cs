using System.Collections.Generic;
using System.Text;

namespace RTLService
{
    /// <summary>
    /// Makes right-to-left text show right on a renderer that lays glyphs out left to right and
    /// doesn't join letters: each Arabic letter becomes the presentation form that joins it to its
    /// neighbours (lam with alef becomes one ligature), and the text is put in visual order, so
    /// that right-to-left runs read reversed and left-to-right runs (Latin words, numbers) stay as
    /// they are.
    /// </summary>
    public static class RTL
    {
        /// <summary>
        /// How digits are written. English writes Arabic-Indic digits as 0-9; any other value keeps
        /// the digits as they are.
        /// </summary>
        public enum NumberFormat : byte
        {
            English = 0,
        }

        // The letters of the presentation forms block from U+FE80, in order, each with the number of
        // forms it has there: 1 isolated only, 2 isolated and final (joins on the right only),
        // 4 isolated, final, initial and medial.
        private static readonly string Letters = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
        private static readonly string FormCounts = "122224242444442222444444444444444224";
        // Lam followed by these alefs makes the ligatures from U+FEF5 (isolated, final).
        private static readonly string LamAlefs = "\u0622\u0623\u0625\u0627";
        private const char LAM = '\u0644';

        private static readonly Dictionary<char, char> firstForm = new Dictionary<char, char>();
        private static readonly Dictionary<char, int> formCount = new Dictionary<char, int>();

        static RTL()
        {
            char form = '\uFE80';
            for (int i = 0; i < Letters.Length; i++)
            {
                firstForm[Letters[i]] = form;
                formCount[Letters[i]] = FormCounts[i] - '0';
                form = (char)(form + formCount[Letters[i]]);
            }
        }

        public static string Convert(string text, NumberFormat numberFormat, bool isLTRContext)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            string shaped = Shape(numberFormat == NumberFormat.English ? EnglishDigits(text) : text);
            return isLTRContext ? Reorder(shaped, false) : Reorder(shaped, true);
        }

        private static string EnglishDigits(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c >= '\u0660' && c <= '\u0669')
                    sb.Append((char)('0' + (c - '\u0660')));
                else if (c >= '\u06F0' && c <= '\u06F9')
                    sb.Append((char)('0' + (c - '\u06F0')));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        // Harakat and other marks sit on a letter and don't break its joining.
        private static bool IsMark(char c)
        {
            return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        }

        private static char Neighbour(string text, int index, int step)
        {
            for (int i = index + step; i >= 0 && i < text.Length; i += step)
            {
                if (!IsMark(text[i]))
                    return text[i];
            }
            return '\0';
        }

        private static bool JoinsBoth(char c)
        {
            int count;
            return formCount.TryGetValue(c, out count) && count == 4;
        }

        private static bool JoinsRight(char c)
        {
            int count;
            return formCount.TryGetValue(c, out count) && count > 1;
        }

        private static string Shape(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (!firstForm.ContainsKey(c))
                {
                    sb.Append(c);
                    continue;
                }

                bool joinPrev = JoinsRight(c) && JoinsBoth(Neighbour(text, i, -1));
                char next = Neighbour(text, i, 1);
                if (c == LAM && LamAlefs.IndexOf(next) >= 0)
                {
                    sb.Append((char)('\uFEF5' + LamAlefs.IndexOf(next) * 2 + (joinPrev ? 1 : 0)));
                    // the alef is part of the ligature; marks between the two stay after it
                    int alef = text.IndexOf(next, i + 1);
                    for (int j = i + 1; j < alef; j++)
                        sb.Append(text[j]);
                    i = alef;
                    continue;
                }

                bool joinNext = JoinsBoth(c) && JoinsRight(next);
                int form = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
                sb.Append((char)(firstForm[c] + form));
            }
            return sb.ToString();
        }

        private enum Dir { L, R, N }

        private static Dir Classify(char c)
        {
            if (char.IsDigit(c))
                return Dir.L;
            if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'))
                return Dir.R;
            if (char.IsLetter(c))
                return Dir.L;
            return Dir.N;
        }

        private static char Mirror(char c)
        {
            switch (c)
            {
                case '(': return ')';
                case ')': return '(';
                case '[': return ']';
                case ']': return '[';
                case '{': return '}';
                case '}': return '{';
                case '<': return '>';
                case '>': return '<';
                default: return c;
            }
        }

        /// <summary>
        /// Splits the text into runs of one direction (a neutral character takes the direction of
        /// the strong characters on both its sides when they agree, else the context's) and lays
        /// them out: right-to-left runs reversed with their brackets mirrored; in a right-to-left
        /// context the runs themselves in reverse order.
        /// </summary>
        private static string Reorder(string text, bool rtlContext)
        {
            Dir context = rtlContext ? Dir.R : Dir.L;
            Dir[] dirs = new Dir[text.Length];
            for (int i = 0; i < text.Length; i++)
                dirs[i] = Classify(text[i]);
            for (int i = 0; i < text.Length; i++)
            {
                if (dirs[i] != Dir.N)
                    continue;
                int end = i;
                while (end < text.Length && dirs[end] == Dir.N)
                    end++;
                Dir before = i > 0 ? dirs[i - 1] : context;
                Dir after = end < text.Length ? dirs[end] : context;
                Dir resolved = before == after ? before : context;
                for (int j = i; j < end; j++)
                    dirs[j] = resolved;
                i = end - 1;
            }

            List<string> runs = new List<string>();
            for (int i = 0; i < text.Length;)
            {
                int end = i;
                while (end < text.Length && dirs[end] == dirs[i])
                    end++;
                if (dirs[i] == Dir.R)
                {
                    StringBuilder sb = new StringBuilder(end - i);
                    for (int j = end - 1; j >= i; j--)
                        sb.Append(Mirror(text[j]));
                    runs.Add(sb.ToString());
                }
                else
                {
                    runs.Add(text.Substring(i, end - i));
                }
                i = end;
            }
            if (rtlContext)
                runs.Reverse();
            return string.Concat(runs.ToArray());
        }
    }
}
