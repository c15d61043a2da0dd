// Stand-in for the Windows Phone runtime: Microsoft.Phone's pages, frame, application bar and
// application service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    /// <summary>
    /// Navigate queues dispatcher work that reads the XAML at the path, creates the page its
    /// x:Class names, pushes any current page on the back stack and shows the new one. Show gives
    /// the page the frame's NavigationService, makes it Content, raises Navigated, then calls
    /// OnLoaded.
    /// </summary>
    [ContentProperty("Content")]
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }
        public Shell.IApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame() { NavigationService = new NavigationService(this); }

        public NavigationService NavigationService { get; }
        // The page shown.
        public PhoneApplicationPage Content { get; private set; }
        public bool CanGoBack => backStack.Count > 0;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public void RemoveBackEntry() => backStack.Pop();

        // Creates the page named by the x:Class of the XAML at source, on the dispatcher.
        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() =>
            {
                Assembly app = Application.Current.GetType().Assembly;
                XElement xaml = Application.Xaml(app, source.OriginalString.TrimStart('/'));
                if (xaml == null)
                {
                    NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                    return;
                }
                var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(xaml.Attribute(Application.X + "Class").Value));
                if (Content != null)
                    backStack.Push(Content);
                Show(page);
            });
            return true;
        }

        // The host's part: the back key on a page that has one behind it.
        public void GoBack() => Show(backStack.Pop());

        private void Show(PhoneApplicationPage page)
        {
            page.NavigationService = NavigationService;
            Content = page;
            // The event args carry nothing here, whereas Windows Phone's NavigationEventArgs gives
            // the Uri and the page as Content.
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.OnLoaded();
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
#pragma warning disable CS0067 // The host here never sends the app to the background.
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore CS0067

        // The host's part: the phone raises these as the app starts and closes.
        public void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());
        public void Close() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public interface IApplicationBar
    {
        IList Buttons { get; }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public Uri IconUri { get; set; }
        public event EventHandler Click;

        // The host's part: a tap on the button.
        public void Tap() => Click?.Invoke(this, EventArgs.Empty);
    }
}
