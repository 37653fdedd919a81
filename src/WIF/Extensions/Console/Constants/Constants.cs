/*
 * Holds the service path parts and the history length limits used by the console page and History.
 */
using System;

namespace NationalInstruments.WIF.Extensions.Console.Constants
{
    public class Services
    {
        private Services()
        {
        }

        public static string ServiceName = "rtexecsvc";
        public static string ConsoleMethodName = "Console";
        public static string ShellMethodName = "Shell";
        /// <summary>
        /// Evaluates to "Console/Interactivity", because ConsoleMethodName is declared, and so
        /// initialized, first.
        /// </summary>
        public static string ConsoleInteractivityName = ConsoleMethodName + "/Interactivity";
        public static string ShellCookie = "_appwebSessionId_";
    }

    public class Values
    {
        public Values()
        {
        }

        /// <summary>
        /// History's setter accepts values from MinHistoryLength to this value, both inclusive.
        /// </summary>
        public static uint MaxHistoryLength = 2097152; // 2MB
        public static uint MinHistoryLength = 1024; // 1kB
        public static uint DefaultHistoryLength = 64 * 1024; // 64 kB
        public static string InteractiveConsolePrompt = "->";
    }
}
