// A plain stand-in for the host shell's navigation page, which loads the extension pages; the
// shell itself is not part of this project. Page already gives Title, OnNavigatedTo and Dispatcher.
using System.Windows.Controls;

namespace DynamicNavigation
{
    public class DynamicPage : Page
    {
    }
}
