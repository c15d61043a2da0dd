/*
 * Fills the About page once it has loaded. The version text comes from the running assembly's full
 * name, the icon is picked to match the phone's light or dark theme, and a fixed build-stage label
 * is shown in a matching colour. The app bar button clears the back stack and goes to the main
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using System.Reflection;
namespace PocketWeather
{
    public partial class AboutPage : PhoneApplicationPage
    {
        // 构造函数
        public AboutPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AboutPage_Loaded);
        }
        public static string GetAssemblyVersion()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                String name = assembly.FullName;

                String keyAndValue = name.Split(',')[1];

                return keyAndValue.Split('=')[1];
            }
            catch
            {
                return "---";
            }
        }

        private void AboutPage_Loaded(object sender, RoutedEventArgs e)
        {
            int is_Beta = 2;
            ver_t.Text = GetAssemblyVersion();
            BitmapImage icon_d = new BitmapImage(new Uri("About_Icon_d.png", UriKind.Relative));
            BitmapImage icon_l = new BitmapImage(new Uri("About_Icon_l.png", UriKind.Relative));
            // The light-theme resource is Visible only under the light theme, so the "_d" image is
            // used on light backgrounds and the "_l" image otherwise.
            Visibility visibility = (Visibility)Application.Current.Resources["PhoneLightThemeVisibility"];
            icon_i.Source = null;
            if (visibility == Visibility.Visible)
            {
                icon_i.Source = icon_d;
            }
            else
            {
                icon_i.Source = icon_l;
            }

            // is_Beta is fixed at 2 above, so this always shows a green "Preview". Values 1 and 3
            // would pick the other labels, and anything outside 1 to 3 clears the text.
            switch (is_Beta)
            {
                case 1:
                    is_beta_t.Text = "Beta";
                    is_beta_t.Foreground = new SolidColorBrush(Colors.Orange);
                    break;
                case 2:
                    is_beta_t.Text = "Preview";
                    is_beta_t.Foreground = new SolidColorBrush(Colors.Green);
                    break;
                case 3:
                    is_beta_t.Text = "Pre-RTM";
                    is_beta_t.Foreground = new SolidColorBrush(Colors.Blue);
                    break;
                default:
                    is_beta_t.Text = "";
                    is_beta_t.Foreground = new SolidColorBrush(Colors.White);
                    break;
            }
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Emptying the back stack first means pressing Back on the main page leaves the app
            // instead of returning here.
            while (this.NavigationService.CanGoBack)
            {
                this.NavigationService.RemoveBackEntry();
            }
                this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        } 
    }
}
