/*
 * Polls a console web service and shows its output in a text box, keeping at most a set number of
 * characters. The constructor takes the scheme and host from the URI the application was loaded
 * from, stores them in the static fields of App, wires up the timer and the permission event, and
 * sends the first request. Each request sends _pos, and the reply's first line becomes the next
 * _pos while the rest of the reply is appended on the UI thread. A failed reply, an exception, or
 * a permission list without ViewConsoleOutput turns automatic refresh off.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;
using DynamicNavigation;
using ni.auth.client;
using NationalInstruments.WIF.Extensions.Console.Constants;
using NationalInstruments.WIF.Extensions.Console.Models;

namespace NationalInstruments.WIF.Extensions.Console
{
    /// <summary>
    /// This page contains a TextBox for displaying the console output, a textbox for the history size,
    /// a refresh button and an automatic refresh checkbox
    /// </summary>
    public partial class ConsolePage : DynamicPage
    {
        /// <summary>
        /// Seconds between automatic polls, used as the seconds part of the timer interval.
        /// </summary>
        private const int TimerRate = 1;

        /// <summary>
        /// Holds the character limit. It is bound to the size text box, so edits from the user pass
        /// through its range check.
        /// </summary>
        private History _history = new History(Values.DefaultHistoryLength);
        /// <summary>
        /// Sent as the pos query value. It starts at 0 and is replaced by the number on the first
        /// line of each OK reply.
        /// </summary>
        private uint _pos;
        /// <summary>
        /// True while a request is out. No other request goes out until its reply has set _pos,
        /// so the same output is never asked for twice.
        /// </summary>
        private volatile bool _requestPending;
        private DispatcherTimer _timer = new DispatcherTimer();
        private NIAuthenticator _authClient = NIAuthenticator.Instance;
        private Cookie _shellCookie;

        public ConsolePage()
        {
            InitializeComponent();
            App.ServerIP = Application.Current.Host.Source.GetComponents(UriComponents.HostAndPort, UriFormat.UriEscaped);
            // The "://" is added here so that request URIs can be built by plain concatenation.
            App.HttpScheme = Application.Current.Host.Source.GetComponents(UriComponents.Scheme, UriFormat.UriEscaped) + "://";

            _authClient.PermissionsChanged += AuthPermissionsChanged;

            _timer.Interval = new TimeSpan(0, 0, TimerRate);
            _timer.Tick += TimerTick;
            Title = StringLibrary.PageTitleText;
            // Lets the size text box bind to HistoryLength on this page's History instance.
            _historySizeTextBox.DataContext = _history;

            // Fetches output once on load, without waiting for the timer or the button.
            GetMoreConsoleOutput();
        }

        private void AuthPermissionsChanged(object sender, PermissionsChangedEventArgs args)
        {
            // Collects the permission names that equal ViewConsoleOutput, ignoring case.
            var viewConsoleOutputPermissions =
                from permission in args.Permissions
                where permission.Name.Equals("ViewConsoleOutput", StringComparison.OrdinalIgnoreCase)
                select permission.Name;

            // When none match, DisableAutoRefresh changes controls, so it is queued on the page's
            // dispatcher instead of being called here.
            if (viewConsoleOutputPermissions.Count() == 0)
            {
                Dispatcher.BeginInvoke(() =>
                    {
                        DisableAutoRefresh();
                    });
            }
        }

        /// <summary>
        /// Clears the checkbox and stops the timer. It is used when permission is lost and after
        /// any failed fetch.
        /// </summary>
        private void DisableAutoRefresh()
        {
            _autoRefreshCheckbox.IsChecked = false;

            if (_timer.IsEnabled)
                _timer.Stop();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            GetMoreConsoleOutput();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }


        private void RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            GetMoreConsoleOutput();
        }

        private void AutomaticRefreshCheckboxChecked(object sender, RoutedEventArgs e)
        {
            // While the timer runs, the manual button is disabled, so polling is driven only by
            // the timer.
            _timer.Start();
            _refreshButton.IsEnabled = false;
        }

        private void AutomaticRefreshCheckboxUnchecked(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
            _refreshButton.IsEnabled = true;
        }


        private void GetMoreConsoleOutput()
        {
            if (_requestPending)
                return;
            _requestPending = true;
            // If creating or starting the request throws, the flag is cleared here so a later tick
            // can try again. Otherwise the completion callback clears it.
            try
            {
                WebRequest req = _authClient.CreateWebRequest(new Uri(App.HttpScheme + App.ServerIP + "/" + Services.ServiceName + "/" +
                    Services.ConsoleMethodName + "?pos=" + _pos.ToString(CultureInfo.InvariantCulture)));

                /* Subscribe to the response event */
                req.BeginGetResponse(new AsyncCallback(GetMoreConsoleOutputComplete), req);
            }
            catch(Exception)
            {
                _requestPending = false;
            }
        }

        /// <summary>
        /// Runs as the response callback, so every access to controls goes through Dispatcher.
        /// </summary>
        private void GetMoreConsoleOutputComplete(IAsyncResult asyncResult)
        {
            HttpWebResponse resp = null;
            Stream strm = null;
            
            try
            {
                WebRequest req = asyncResult.AsyncState as WebRequest;

                resp = req.EndGetResponse(asyncResult) as HttpWebResponse;

                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    strm = resp.GetResponseStream();
                    StreamReader streamReader = new StreamReader(strm);
                    // The first body line must be the new position. A missing or non-numeric line
                    // makes Parse throw, which lands in the catch and turns automatic refresh off.
                    string pos = streamReader.ReadLine();
                    _pos = UInt32.Parse(pos, CultureInfo.InvariantCulture);
                    // Everything after the position line is the new output text.
                    string consoleOutputString = streamReader.ReadToEnd();

                    Dispatcher.BeginInvoke(() =>
                    {
                        // Keeps at most HistoryLength characters, dropping the oldest first.
                        UInt32 outputLength = (UInt32)(_consoleOutput.Text.Length + consoleOutputString.Length);
                        // With a limit of 1024, 1000 shown and 100 new, outputLength is 1100 and
                        // the excess is 76, so the first 76 shown characters are dropped and the
                        // result is exactly 1024.
                        if (outputLength > _history.HistoryLength)
                        {
                            int excess = (int)(outputLength - _history.HistoryLength);
                            // With 10 shown and 2000 new, the excess of 986 exceeds the shown
                            // text, so the box is cleared and the new text is cut from index 976,
                            // leaving its last 1024 characters.
                            if (excess > _consoleOutput.Text.Length)
                            {
                                consoleOutputString = consoleOutputString.Substring(excess - _consoleOutput.Text.Length);
                                _consoleOutput.Text = string.Empty;
                            }
                            else
                            {
                                _consoleOutput.Text = _consoleOutput.Text.Substring(excess);
                            }
                        }
                        _consoleOutput.Text += consoleOutputString;
                        // Puts the caret at the last character and focuses the box, which scrolls
                        // it to the newest output.
                        _consoleOutput.SelectionStart = _consoleOutput.Text.Length > 0 ? _consoleOutput.Text.Length - 1 : 0;
                        _consoleOutput.Focus();
                    });
                }
                else
                {
                    // Other web server returned a failure.  We're assuming it's going to keep failing so we'll stop
                    // automatically refreshing.
                    Dispatcher.BeginInvoke(() =>
                    {
                            DisableAutoRefresh();
                    });
                }
            }
            catch (Exception)
            {
                // grabbing console output failed.  We're assuming it's going to keep failing so we'll stop
                // automatically refreshing.
                Dispatcher.BeginInvoke(() =>
                    {
                        DisableAutoRefresh();
                    });
            }
            finally
            {
                // The response and its stream are closed, and the next request let out, on every path.
                if (resp != null)
                    resp.Close();
                if (strm != null)
                    strm.Close();
                _requestPending = false;
            }
        }
    }
}
