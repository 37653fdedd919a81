/*
 * Holds the console's character limit and rejects values outside the inclusive range from
 * MinHistoryLength to MaxHistoryLength. Each accepted set raises PropertyChanged so that bound
 * controls update. The constructor goes through the same setter, so a starting value out of range
 * throws as well.
 */
using System;
using System.ComponentModel;
using NationalInstruments.WIF.Extensions.Console.Constants;

namespace NationalInstruments.WIF.Extensions.Console.Models
{
    public class History : INotifyPropertyChanged
    {
        private uint _historyLength;

        public History(uint historyLength)
        { 
            HistoryLength = historyLength;
        }
        
        public uint HistoryLength 
        { 
            get
            { 
                return _historyLength; 
            }
            set
            {
                // 1024 and 2097152 are accepted, while 1023 or 2097153 throw and leave the old
                // value unchanged.
                if (value > Values.MaxHistoryLength || value < Values.MinHistoryLength)
                {
                    throw new ArgumentOutOfRangeException(StringLibrary.RangeViolationException);
                }
                _historyLength = value;
                // This is raised on every accepted set, even when the value did not change.
                OnPropertyChanged("HistoryLength");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The check is needed because no handler may be subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
