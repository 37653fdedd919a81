/*
 * Checks that the localized strings object gives the English texts the console page shows. Each
 * text is read from its StringLibrary by property name.
 */
using NationalInstruments.WIF.Extensions.Console;
using Xunit;

namespace Console.Tests
{
    public class PageTextTests
    {
        [Theory]
        [InlineData("RefreshButtonText", "Refresh")]
        [InlineData("AutoRefreshCheckboxText", "Automatically Refresh")]
        [InlineData("HistorySizeToolTip", "Character size history of console screen to display")]
        [InlineData("PageTitleText", "Console")]
        public void BoundTextComesFromTheResource(string name, string text)
        {
            // ConsolePage.xaml binds StringLibrary.<name> with the L10N LocalizedStrings as source.
            object library = new LocalizedStrings().StringLibrary;
            // A renamed or missing property makes GetProperty return null, so the test fails with
            // an exception rather than a text mismatch.
            Assert.Equal(text, library.GetType().GetProperty(name).GetValue(library, null));
        }
    }
}
