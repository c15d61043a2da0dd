// The start: does the phone's part for PocketWeather and no more. It creates the app, raises
// Launching, navigates to the first page and runs the UI thread's queue, while the typed lines
// are queued on it: look, tap N, type NAME TEXT, check NAME, back, quit.
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

var app = new PocketWeather.App();
if (args.Contains("--light"))
    app.Resources["PhoneLightThemeVisibility"] = Visibility.Visible;
PhoneApplicationFrame frame = app.RootFrame;
bool closed = false;
PhoneApplicationService.Current.Launch();
frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));

void Close()
{
    PhoneApplicationService.Current.Close();
    closed = true;
}

void Look()
{
    PhoneApplicationPage page = frame.Content;
    Console.WriteLine($"== {page.GetType().Name}");
    foreach ((string name, object element) in page.NamedElements)
        Console.WriteLine($"{name}: " + element switch
        {
            TextBlock t when t.Foreground is SolidColorBrush b => $"{t.Text} ({typeof(Colors).GetProperties().First(c => c.GetValue(null).Equals(b.Color)).Name})",
            TextBlock t => t.Text,
            TextBox t => t.Text,
            RadioButton r => r.IsChecked == true ? "(x)" : "( )",
            Image { Source: BitmapImage picture } => picture.UriSource.ToString(),
            _ => "",
        });
    int n = 1;
    foreach (ApplicationBarIconButton button in page.ApplicationBar.Buttons)
        Console.WriteLine($"[{n++}] {button.Text}");
}

void Do(string line)
{
    string[] words = line.Split(' ', 3);
    PhoneApplicationPage page = frame.Content;
    ApplicationBarIconButton button = null;
    try
    {
        switch (words[0])
        {
            case "look": break;
            case "tap": button = (ApplicationBarIconButton)page.ApplicationBar.Buttons[int.Parse(words[1]) - 1]; break;
            case "type": ((TextBox)page.FindName(words[1])).Text = words.Length > 2 ? words[2] : ""; break;
            case "check": ((RadioButton)page.FindName(words[1])).IsChecked = true; break;
            case "back" when frame.CanGoBack: frame.GoBack(); break;
            case "back" or "quit": Close(); return;
            default: Console.WriteLine("commands: look, tap N, type NAME TEXT, check NAME, back, quit"); break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"cannot do '{line}': {e.Message}");
    }
    // The tap is the app's own code: what it throws goes to the app's unhandled exception handler.
    button?.Tap();
    // Printed after what the line's own actions queue, and what those queue in turn.
    frame.Dispatcher.BeginInvoke(() => frame.Dispatcher.BeginInvoke(Look));
}

new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
    {
        string typed = line.Trim();
        frame.Dispatcher.BeginInvoke(() => Do(typed));
    }
    frame.Dispatcher.BeginInvoke(Close);
}) { IsBackground = true }.Start();
frame.Dispatcher.Run(() => closed);
