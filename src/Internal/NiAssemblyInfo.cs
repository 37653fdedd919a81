namespace NationalInstruments.Internal
{
    internal static class NiAssemblyInfo
    {
        public const string Version = "1.0.1.49157";

        public static bool IsBetaExpired()
        {
            System.DateTime now = System.DateTime.Now;
            return now >= ExpireDate || now < StartDate;
        }

        internal static readonly System.DateTime ExpireDate = new System.DateTime(2010, 5, 15);
        internal static readonly System.DateTime StartDate = new System.DateTime(2010, 1, 15);
    }
}
