// Stand-in for the ArabicSupport library (ArabicFixer), which no package registry serves: a small working replacement written from how the game calls it.
// Shapes Arabic letters into Presentation Forms-B (with lam-alef ligatures) and reorders each line for a left-to-right renderer.
using System;
using System.Text;

namespace ArabicSupport
{
	public class ArabicFixer
	{
		// Number of presentation forms per letter U+0621..U+064A: 1 = hamza (joins nothing), 2 = joins only the previous letter, 4 = joins both sides, 0 = not shaped.
		// U+0640 (tatweel) is listed as 4 so it joins both sides, but it keeps its own code point.
		const string Counts = "12222424244444222244444444" + "000004" + "4444444224";
		// Forms are ordered isolated, final, initial, medial from each base.
		static readonly int[] Bases = MakeBases();

		static int[] MakeBases()
		{
			int[] b = new int[Counts.Length];
			int next = 0xFE80;
			for (int i = 0; i < Counts.Length; i++)
			{
				b[i] = next;
				if (i != 0x640 - 0x621)
				{
					next += Counts[i] - '0';
				}
			}
			return b;
		}

		static int Count(char c)
		{
			return c >= 0x621 && c <= 0x64A ? Counts[c - 0x621] - '0' : 0;
		}

		static bool IsMark(char c)
		{
			return (c >= 0x64B && c <= 0x65F) || c == 0x670;
		}

		static bool IsArabic(char c)
		{
			return ((c >= 0x600 && c <= 0x6FF) || (c >= 0xFB50 && c <= 0xFDFF) || (c >= 0xFE70 && c <= 0xFEFF)) && !char.IsDigit(c);
		}

		static bool IsLtr(char c)
		{
			return char.IsLetterOrDigit(c) && !IsArabic(c);
		}

		public static string Fix(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return str;
			}
			bool any = false;
			foreach (char c in str)
			{
				if (c >= 0x621 && c <= 0x64A)
				{
					any = true;
					break;
				}
			}
			if (!any)
			{
				return str;
			}
			string[] lines = Shape(str).Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = Order(lines[i]);
			}
			return string.Join("\n", lines);
		}

		static string Shape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				int n = Count(c);
				if (n == 0 || c == 0x640)
				{
					sb.Append(c);
					continue;
				}
				int p = i - 1;
				while (p >= 0 && IsMark(s[p]))
				{
					p--;
				}
				int q = i + 1;
				while (q < s.Length && IsMark(s[q]))
				{
					q++;
				}
				bool prev = n > 1 && p >= 0 && Count(s[p]) == 4;
				char d = q < s.Length ? s[q] : ' ';
				int k = c == 0x644 ? "\u0622\u0623\u0625\u0627".IndexOf(d) : -1;
				if (k >= 0)
				{
					// Lam-alef ligature: isolated or final only, marks of the lam follow it, the alef is consumed.
					sb.Append((char)(0xFEF5 + 2 * k + (prev ? 1 : 0)));
					sb.Append(s, i + 1, q - i - 1);
					i = q;
					continue;
				}
				bool next = n == 4 && Count(d) > 1;
				sb.Append((char)(Bases[c - 0x621] + (prev ? (next ? 3 : 1) : (next ? 2 : 0))));
			}
			return sb.ToString();
		}

		static string Order(string line)
		{
			int len = line.Length;
			if (len > 0 && line[len - 1] == '\r')
			{
				len--;
			}
			StringBuilder sb = new StringBuilder(line.Length);
			int i = len - 1;
			while (i >= 0)
			{
				if (IsLtr(line[i]))
				{
					// A run of Latin letters/digits (with whatever non-Arabic characters lie between them) keeps its order.
					int start = i;
					for (int j = i - 1; j >= 0 && !IsArabic(line[j]); j--)
					{
						if (IsLtr(line[j]))
						{
							start = j;
						}
					}
					sb.Append(line, start, i - start + 1);
					i = start - 1;
				}
				else
				{
					// Reverse, keeping combining marks after their base letter and mirroring brackets.
					int j = i;
					while (j > 0 && IsMark(line[j]))
					{
						j--;
					}
					int m = "()[]{}<>".IndexOf(line[j]);
					sb.Append(m >= 0 ? "()[]{}<>"[m ^ 1] : line[j]);
					sb.Append(line, j + 1, i - j);
					i = j - 1;
				}
			}
			sb.Append(line, len, line.Length - len);
			return sb.ToString();
		}
	}
}
