/*
 * Checks the translation helpers against the library's own resources: a known key gives its text
 * and an unknown one the given fallback, while TranslateExtension appends Postfix and upper-cases
 * the result when ToUpper is set.
 */
using Torvimex.T4RDock.Mui;
using Xunit;

namespace Torvimex.T4RDock.Tests
{
	/// <summary>
	/// The translations of the Mui library, from its own resources.
	/// </summary>
	public class MuiTests
	{
		[Fact]
		public void TranslateTextReadsTheLibrarysResources()
		{
			Assert.Equal("Valrizo licence", MuiHelper.TranslateText("labelValrizoLicense", "fallback"));
			Assert.Equal("fallback", MuiHelper.TranslateText("labelUnknown", "fallback"));
		}

		[Fact]
		public void TranslateExtensionAppendsPostfixAndUpperCases()
		{
			var extension = new TranslateExtension("labelPelvodorLicense", "fallback") { Postfix = ":" };
			Assert.Equal("Pelvodor licence:", extension.ProvideValue(null));

			extension.ToUpper = true;
			Assert.Equal("PELVODOR LICENCE:", extension.ProvideValue(null));

			// With no fallback given, an unknown key yields the key itself plus the postfix.
			Assert.Equal("labelUnknown:", new TranslateExtension { Key = "labelUnknown", Postfix = ":" }.ProvideValue(null));
		}
	}
}
