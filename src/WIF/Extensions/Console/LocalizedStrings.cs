/*
 * Exposes one shared StringLibrary through an instance property so that bindings can reach its
 * strings.
 */
namespace NationalInstruments.WIF.Extensions.Console
{
    public class LocalizedStrings
    {
        public LocalizedStrings() 
        {
        }

        static StringLibrary stringLibrary = new StringLibrary();

        public StringLibrary StringLibrary { get { return stringLibrary; } }
    }
}
