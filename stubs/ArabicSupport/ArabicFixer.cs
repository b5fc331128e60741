// Replacement for the ArabicSupport library's ArabicFixer, which is not among the files. The game's
// text meshes draw characters left to right one by one and don't join letters, so Fix gives each
// Arabic letter its contextual presentation form (Unicode Arabic Presentation Forms-B) and puts the
// line in visual order, right to left, keeping runs of digits and Latin text left to right.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Letters U+0621..U+063A and U+0641..U+064A, in order, with their number of forms: 1 (hamza:
		// joins neither side), 2 (isolated, final: joins only the letter before it) or 4 (isolated,
		// final, initial, medial). Their forms lie one after another from U+FE80.
		private const string FormCounts = "122224242444442222444444444444444224";
		private static readonly Dictionary<char, char> firstForm = new Dictionary<char, char>();
		private static readonly Dictionary<char, int> formCount = new Dictionary<char, int>();
		private const char Lam = '\u0644', Tatweel = '\u0640';
		// The alefs that join a lam before them into one ligature, with that ligature's isolated form.
		private static readonly Dictionary<char, char> lamAlef = new Dictionary<char, char>
		{
			{ '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' },
		};

		static ArabicFixer()
		{
			char form = '\uFE80';
			var letters = Enumerable.Range(0x0621, 26).Concat(Enumerable.Range(0x0641, 10)).Select(c => (char)c).ToList();
			for (int i = 0; i < letters.Count; i++)
			{
				firstForm[letters[i]] = form;
				formCount[letters[i]] = FormCounts[i] - '0';
				form += (char)formCount[letters[i]];
			}
		}

		/// <summary>Returns the text ready for a left-to-right text mesh; text with no Arabic is returned as it is.</summary>
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(str) || !str.Any(IsArabic)) return str;
			return string.Join("\n", str.Split('\n').Select(line => Reorder(Shape(line))));
		}

		private static bool IsArabic(char c) { return c >= '\u0600' && c <= '\u06FF'; }
		private static bool IsTashkeel(char c) { return (c >= '\u064B' && c <= '\u065F') || c == '\u0670'; }
		private static bool JoinsBefore(char c) { return c == Tatweel || (formCount.TryGetValue(c, out int n) && n >= 2); }
		private static bool JoinsAfter(char c) { return c == Tatweel || (formCount.TryGetValue(c, out int n) && n == 4); }

		// The nearest letter before or after position i, passing over diacritics.
		private static char Neighbour(string s, int i, int step)
		{
			for (i += step; i >= 0 && i < s.Length; i += step) if (!IsTashkeel(s[i])) return s[i];
			return '\0';
		}

		private static string Shape(string s)
		{
			var result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (!firstForm.ContainsKey(c)) { result.Append(c); continue; }
				bool joinedBefore = JoinsAfter(Neighbour(s, i, -1));
				if (c == Lam && i + 1 < s.Length && lamAlef.TryGetValue(s[i + 1], out char ligature))
				{
					result.Append((char)(ligature + (joinedBefore ? 1 : 0)));
					i++;
					continue;
				}
				bool joinedAfter = JoinsAfter(c) && JoinsBefore(Neighbour(s, i, 1));
				int form = formCount[c] == 1 ? 0 : joinedBefore && joinedAfter ? 3 : joinedBefore ? 1 : joinedAfter ? 2 : 0;
				result.Append((char)(firstForm[c] + form));
			}
			return result.ToString();
		}

		// Digits (Arabic-Indic ones too) and Latin letters read left to right; everything else right to left.
		private static bool IsLeftToRight(char c)
		{
			return char.IsDigit(c) || (char.IsLetter(c) && !IsArabic(c) && !(c >= '\uFB50' && c <= '\uFEFF'));
		}

		private static string Reorder(string line)
		{
			// Runs of left-to-right text, with the spaces and marks between their characters ("3.5",
			// "Sharp Brain"), keep their order; the runs, and the right-to-left characters, are laid
			// out from the right.
			var output = new StringBuilder();
			int i = line.Length - 1;
			while (i >= 0)
			{
				if (!IsLeftToRight(line[i])) { output.Append(Mirror(line[i])); i--; continue; }
				int end = i;
				while (i >= 0 && (IsLeftToRight(line[i]) || (i > 0 && !IsArabic(line[i]) && IsLeftToRight(line[i - 1])))) i--;
				output.Append(line, i + 1, end - i);
			}
			return output.ToString();
		}

		private static char Mirror(char c)
		{
			switch (c)
			{
				case '(': return ')';
				case ')': return '(';
				case '[': return ']';
				case ']': return '[';
				case '<': return '>';
				case '>': return '<';
				default: return c;
			}
		}
	}
}
