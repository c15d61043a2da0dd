// Stand-in for the Windows Phone runtime: navigation, which the frame carries out.
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }

        public bool CanGoBack => frame.CanGoBack;
        public void RemoveBackEntry() => frame.RemoveBackEntry();
        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}
