/*
 * Checks that History expects lengths from 1024 through 2097152 and rejects one past either end
 * with ArgumentOutOfRangeException. The rejection must come from both the constructor and the
 * HistoryLength setter, and its message must carry the range-violation text. A rejected set must
 * leave the length as it was and raise no PropertyChanged. Each accepted set raises exactly one
 * HistoryLength notification.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.WIF.Extensions.Console;
using NationalInstruments.WIF.Extensions.Console.Constants;
using NationalInstruments.WIF.Extensions.Console.Models;
using Xunit;

namespace Console.Tests
{
    public class HistoryTests
    {
        [Fact]
        public void LengthOutsideTheRangeIsRejected()
        {
            var ctorError = Assert.Throws<ArgumentOutOfRangeException>(() => new History(1023));
            Assert.Contains(StringLibrary.RangeViolationException, ctorError.Message);

            var history = new History(Values.DefaultHistoryLength);
            var changes = new List<string>();
            history.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            // 1023 and 2097153 lie one step outside the accepted bounds of 1024 and 2097152.
            foreach (uint length in new uint[] { 1023, 2097153 })
            {
                var error = Assert.Throws<ArgumentOutOfRangeException>(() => history.HistoryLength = length);
                Assert.Contains(StringLibrary.RangeViolationException, error.Message);
            }
            Assert.Equal(Values.DefaultHistoryLength, history.HistoryLength);
            Assert.Empty(changes);
        }

        [Fact]
        public void BoundsAndDefaultAreAccepted()
        {
            var history = new History(Values.DefaultHistoryLength);
            var changes = new List<string>();
            history.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            foreach (uint length in new uint[] { 1024, 2097152, Values.DefaultHistoryLength })
            {
                history.HistoryLength = length;
                Assert.Equal(length, history.HistoryLength);
            }
            // Three accepted sets must give three notifications, including the last one, which
            // goes back to the default.
            Assert.Equal(new[] { "HistoryLength", "HistoryLength", "HistoryLength" }, changes);
        }
    }
}
