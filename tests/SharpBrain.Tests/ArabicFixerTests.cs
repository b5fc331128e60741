using ArabicSupport;
using Xunit;

public class ArabicFixerTests
{
	[Fact]
	public void A_word_of_three_joining_letters_comes_back_final_medial_initial()
	{
		// beh, yeh, teh: initial, medial and final forms, laid out right to left.
		Assert.Equal("\uFE96\uFEF4\uFE91", ArabicFixer.Fix("\u0628\u064A\u062A", false, false));
	}

	[Fact]
	public void A_number_keeps_its_digits_in_order_and_the_words_go_right_to_left()
	{
		// "kaf-teh-beh 25 beh-yeh-teh"
		string fixedText = ArabicFixer.Fix("\u0643\u062A\u0628 25 \u0628\u064A\u062A", false, false);
		Assert.Equal("\uFE96\uFEF4\uFE91 25 \uFE90\uFE98\uFEDB", fixedText);
	}

	[Fact]
	public void Lam_alef_becomes_its_ligature_and_latin_text_passes_through()
	{
		Assert.Equal("\uFEFB", ArabicFixer.Fix("\u0644\u0627", false, false));
		// dal joins only the letter before it, so alef and reh after it stand alone.
		Assert.Equal("\uFEAD\uFE8D\uFEA9", ArabicFixer.Fix("\u062F\u0627\u0631", false, false));
		Assert.Equal("Score : 10", ArabicFixer.Fix("Score : 10", false, false));
	}
}
