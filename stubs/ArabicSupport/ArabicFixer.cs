/*
 * Stand-in for the outside ArabicSupport library: reshapes Arabic text for a renderer without
 * Arabic shaping. Each letter takes its isolated/initial/medial/final presentation form (Arabic
 * Presentation Forms-B), lam + alef become the lam-alef ligatures, tashkeel is dropped unless
 * asked for, digits may become Arabic-Indic, and every line is reversed for right-to-left display
 * while runs of digits and Latin letters keep their left-to-right order.
 */
using System.Text;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        // Forms per letter U+0621..U+064A in the U+FE80 block: 1 isolated only, 2 right-joining, 4 dual-joining, 0 none.
        const string Forms = "122224242444442222444444440000004444444224";
        const char Tatweel = '\u0640';
        const string Mirrors = "()[]{}<>";

        public static string Fix(string str)
        {
            return Fix(str, false, false);
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
                lines[i] = Reorder(Shape(lines[i], showTashkeel, useHinduNumbers));
            return string.Join("\n", lines);
        }

        static int FormCount(char c)
        {
            return c >= '\u0621' && c <= '\u064A' ? Forms[c - 0x621] - '0' : 0;
        }

        static int Base(char c)
        {
            int b = 0xFE80;
            for (int i = 0; i < c - 0x621; i++) b += Forms[i] - '0';
            return b;
        }

        static bool IsTashkeel(char c) { return c >= '\u064B' && c <= '\u0652' || c == '\u0670'; }
        static bool JoinsNext(char c) { return c == Tatweel || FormCount(c) == 4; }
        static bool JoinsPrev(char c) { return c == Tatweel || FormCount(c) >= 2; }
        static bool IsAlef(char c) { return c == '\u0622' || c == '\u0623' || c == '\u0625' || c == '\u0627'; }

        static int Neighbour(string s, int i, int step)
        {
            for (i += step; i >= 0 && i < s.Length; i += step)
                if (!IsTashkeel(s[i])) return i;
            return -1;
        }

        static string Shape(string s, bool showTashkeel, bool useHinduNumbers)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (IsTashkeel(c)) { if (showTashkeel) sb.Append(c); continue; }
                if (c >= '0' && c <= '9') { sb.Append(useHinduNumbers ? (char)(c - '0' + 0x660) : c); continue; }
                int n = FormCount(c);
                if (n == 0) { sb.Append(c); continue; }
                int p = Neighbour(s, i, -1), q = Neighbour(s, i, 1);
                bool prev = n >= 2 && p >= 0 && JoinsNext(s[p]);
                if (c == '\u0644' && q >= 0 && IsAlef(s[q]))
                {
                    int lig = s[q] == '\u0622' ? 0xFEF5 : s[q] == '\u0623' ? 0xFEF7 : s[q] == '\u0625' ? 0xFEF9 : 0xFEFB;
                    sb.Append((char)(lig + (prev ? 1 : 0)));
                    for (i++; i < q; i++) if (showTashkeel) sb.Append(s[i]);
                    continue;
                }
                bool next = n == 4 && q >= 0 && JoinsPrev(s[q]);
                sb.Append((char)(Base(c) + (prev && next ? 3 : next ? 2 : prev ? 1 : 0)));
            }
            return sb.ToString();
        }

        // 1 left-to-right (digits, non-Arabic letters), -1 right-to-left (Arabic), 0 neutral.
        static int Direction(char c)
        {
            if (char.IsDigit(c)) return 1;
            if (!char.IsLetter(c)) return 0;
            bool arabic = c >= '\u0600' && c <= '\u06FF' || c >= '\uFB50' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFF';
            return arabic ? -1 : 1;
        }

        static string Reorder(string s)
        {
            var ltr = new bool[s.Length];
            int last = -1;
            for (int i = 0; i < s.Length; i++)
            {
                int d = Direction(s[i]);
                if (d == 0) continue;
                ltr[i] = d == 1;
                if (d == 1 && last >= 0 && ltr[last]) for (int k = last + 1; k < i; k++) ltr[k] = true;
                last = i;
            }
            var sb = new StringBuilder(s.Length);
            for (int i = s.Length - 1; i >= 0; )
            {
                if (!ltr[i])
                {
                    int b = i;
                    while (b > 0 && IsTashkeel(s[b])) b--;
                    int m = Mirrors.IndexOf(s[b]);
                    sb.Append(m < 0 ? s[b] : Mirrors[m ^ 1]).Append(s, b + 1, i - b);
                    i = b - 1;
                    continue;
                }
                int start = i;
                while (start > 0 && ltr[start - 1]) start--;
                sb.Append(s, start, i - start + 1);
                i = start - 1;
            }
            return sb.ToString();
        }
    }
}
