using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using WeatherService;
using Xunit;

namespace PocketWeather.Tests
{
    // Drives the app as the example does: App, its root frame, taps and the dispatcher's queue run
    // on the test's thread, with the weather server stand-in in this process.
    public class AppTests
    {
        /// <summary>
        /// Started once, on first use; port 0 lets the system choose a free port, and web.Urls then
        /// names the port actually bound.
        /// </summary>
        private static readonly Lazy<string> server = new Lazy<string>(() =>
        {
            var web = WeatherServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            web.StartAsync().Wait();
            return web.Urls.First() + "/Service1.asmx";
        });
        /// <summary>
        /// Started but never accepted from: the system still completes connections into its
        /// backlog, so a request waits for a reply that never comes.
        /// </summary>
        private static readonly TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// A reply in the server's format whose location, cached,XX, shows that a page came from
        /// the cache; its values are in °F and mph.
        /// </summary>
        private const string Cached = "0&50&40&5 mph North&0&41&50&d1&1&42&51&d2&2&43&52&d3&3&44&53&d4&4&45&54&d5&cached,XX";
        private App app;

        // A port that nothing listens on.
        private static string Refused()
        {
            // Stopping at once frees the port the system just gave out, so requests to it are
            // refused while nothing else takes it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.Stop();
            return $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/Service1.asmx";
        }

        // A server that takes the connection and never answers.
        private static string Silent()
        {
            silent.Start();
            return $"http://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/Service1.asmx";
        }

        // Empties the isolated store, then writes the settings and, when fresh or stale is given, a cache.
        private static void Store(string server, string degree = "C", string wind = "ms", string loc = "hefei,CHN", bool? fresh = null)
        {
            // Deleting every file keeps earlier tests out of this one; without fresh there is no
            // cache, so the app fetches at start.
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string file in store.GetFileNames())
                store.DeleteFile(file);
            var files = new[] { ("loc.txt", loc), ("server.txt", server), ("degree.txt", degree), ("wind.txt", wind) }.ToList();
            // time.txt holds Unix seconds: fresh dates the cache 300 seconds back and stale 601,
            // so at 1000000 it holds 999700 or 999399; the first is shown as it is, the second is
            // fetched again.
            if (fresh != null)
                files.AddRange(new[] { ("time.txt", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (fresh == true ? 300 : 601)).ToString()), ("weather.txt", Cached) });
            foreach ((string file, string text) in files)
                using (var writer = new StreamWriter(new IsolatedStorageFileStream(file, FileMode.Create, store)))
                    writer.Write(text);
        }

        /// <summary>
        /// Null for a missing file, which shows that nothing was cached.
        /// </summary>
        private static string Stored(string file)
        {
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(file))
                return null;
            using var reader = new StreamReader(new IsolatedStorageFileStream(file, FileMode.Open, store));
            return reader.ReadToEnd();
        }

        /// <summary>
        /// The theme is set before navigating, so the main page is built with it; Start returns
        /// once that page is shown.
        /// </summary>
        private void Start(bool light = false)
        {
            app = new App();
            if (light)
                app.Resources["PhoneLightThemeVisibility"] = Visibility.Visible;
            PhoneApplicationService.Current.Launch();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Until(() => Page is MainPage);
        }

        private static string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

        private PhoneApplicationPage Page => app.RootFrame.Content;

        /// <summary>
        /// Fails when the queue stays empty for 20 seconds before done holds; an exception the
        /// app's handler leaves unhandled comes out of Run and fails the test as well.
        /// </summary>
        private void Until(Func<bool> done) => Assert.True(app.RootFrame.Dispatcher.Run(done, 20000));

        /// <summary>
        /// Null for other elements and unknown names, so an Until condition on them just stays
        /// false.
        /// </summary>
        private string Text(string name) => Page.FindName(name) switch { TextBlock t => t.Text, TextBox t => t.Text, Image i => ((BitmapImage)i.Source).UriSource.ToString(), _ => null };

        private Color Colour(string name) => ((SolidColorBrush)((TextBlock)Page.FindName(name)).Foreground).Color;

        private ApplicationBarIconButton Button(int n) => (ApplicationBarIconButton)Page.ApplicationBar.Buttons[n - 1];

        private bool Checked(string name) => ((RadioButton)Page.FindName(name)).IsChecked == true;

        /// <summary>
        /// Button 3 reads 停止 while a fetch runs, so waiting for 刷新 as well waits out the fetch
        /// after its status shows.
        /// </summary>
        private void Fetched(string status)
        {
            Start();
            Until(() => Text("zhuangtai_l") == status && Button(3).Text == "刷新");
        }

        [Fact]
        public void StartShowsTheMainPage()
        {
            Store(Refused(), fresh: true);
            Start();
            Assert.Same(app, Application.Current);
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.False(app.RootFrame.CanGoBack);
        }

        [Fact]
        public void FetchShowsTheStoredLocationConvertedAndCachesIt()
        {
            Store(server.Value);
            Fetched("更新成功！");
            Assert.Equal(Colors.Green, Colour("zhuangtai_l"));
            // 77 °F becomes (77 − 32) × 5 / 9 = 25 ℃, and 10 mph, about 4.47 m/s, shows as 4m/s.
            Assert.Equal(new[] { "hefei,CHN", "6__l.png", "25", "℃", "晴", "60%", "4m/s", "东南风" },
                new[] { "b_loc", "b_pic", "b_wendu", "b_wendu_type", "b_tianqi", "b_shidu", "b_fengsu", "b_fengxiang" }.Select(Text));
            Assert.Equal(new[] { Day(1), "3__l.png", "多云", "14℃", "24℃" }, new[] { "s_date_2", "s_pic_2", "s_tianqi_2", "s_wendu_l_2", "s_wendu_h_2" }.Select(Text));
            Assert.Equal(new[] { Day(0), Day(4) }, new[] { "s_date_1", "s_date_5" }.Select(Text));
            // The reply is cached raw, in °F and mph, whatever units are chosen.
            Assert.StartsWith("6&77&60&10 mph Southeast&", Stored("weather.txt"));
            Assert.InRange(long.Parse(Stored("time.txt")), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        [Fact]
        public void FreshCacheIsShownWithoutAskingAndStaleCacheIsFetchedAgain()
        {
            Store(Refused(), fresh: true);
            Fetched("更新成功！");
            Assert.Equal("cached,XX", Text("b_loc"));
            // A one-second run must stall with the queue empty: no fetch was queued, and time.txt
            // stays at least 300 seconds old.
            Assert.False(app.RootFrame.Dispatcher.Run(() => false, 1000));
            Assert.Equal("更新成功！", Text("zhuangtai_l"));
            Assert.True(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - long.Parse(Stored("time.txt")) >= 300);

            // A stale cache is fetched again, so the location now comes from the server.
            Store(server.Value, fresh: false);
            Fetched("更新成功！");
            Assert.Equal("hefei,CHN", Text("b_loc"));
        }

        [Fact]
        public void RefreshTurnsToStopAndStopStopsTheFetch()
        {
            // The silent server keeps the fetch running until stop is tapped; the fresh cache
            // spares the start a fetch.
            Store(Silent(), fresh: true);
            Fetched("更新成功！");
            Button(3).Tap();
            Until(() => Button(3).Text == "停止" && Text("zhuangtai_l") == "正在接收天气信息中...");
            Assert.Equal(new Uri("stop_d.png", UriKind.Relative), Button(3).IconUri);
            // Starting a fetch resets the shown location to ---.
            Assert.Equal("---", Text("b_loc"));
            Button(3).Tap();
            Until(() => Text("zhuangtai_l") == "已停止" && Button(3).Text == "刷新");
            Assert.Equal(Colors.Blue, Colour("zhuangtai_l"));
        }

        [Fact]
        public void SettingsShowResetCancelAndSave()
        {
            Store(server.Value, "F", "mph", "shanghai,CHN", fresh: true);
            Fetched("更新成功！");
            Button(2).Tap();
            Until(() => Page is SettingPage);
            Assert.Equal(new[] { "shanghai,CHN", server.Value }, new[] { "t_loc", "t_server" }.Select(Text));
            Assert.True(Checked("tem_g_F") && Checked("wind_g_mph") && !Checked("tem_g_C") && !Checked("wind_g_ms"));

            // Reset only fills in the defaults; the cancel after it leaves the stored values
            // unchanged.
            Button(1).Tap();
            Assert.Equal(new[] { "beijing,CHN", "http://weather.example:1145/Service1.asmx" }, new[] { "t_loc", "t_server" }.Select(Text));
            Assert.True(Checked("tem_g_C") && Checked("wind_g_ms") && !Checked("tem_g_F") && !Checked("wind_g_mph"));
            Button(3).Tap();
            Until(() => Page is MainPage);
            Assert.Equal("shanghai,CHN", Stored("loc.txt"));
            Assert.Equal("F", Stored("degree.txt"));

            Button(2).Tap();
            Until(() => Page is SettingPage);
            ((TextBox)Page.FindName("t_loc")).Text = "guangzhou,CHN";
            ((RadioButton)Page.FindName("tem_g_C")).IsChecked = true;
            Button(2).Tap();
            Until(() => Page is MainPage);
            // Saving returns without leaving the settings page on the back stack.
            Assert.False(app.RootFrame.CanGoBack);
            // wind.txt keeps mph, as only the location and temperature unit changed.
            Assert.Equal(new[] { "guangzhou,CHN", server.Value, "C", "mph" }, new[] { "loc.txt", "server.txt", "degree.txt", "wind.txt" }.Select(Stored));
        }

        [Fact]
        public void AboutShowsVersionPreviewAndThemeIconThenReturns()
        {
            Store(Refused(), fresh: true);
            Start(light: true);
            Button(1).Tap();
            Until(() => Page is AboutPage);
            Assert.Equal(new[] { "About_Icon_d.png", "1.0.0.0", "Preview" }, new[] { "icon_i", "ver_t", "is_beta_t" }.Select(Text));
            Assert.Equal(Colors.Green, Colour("is_beta_t"));
            Button(1).Tap();
            Until(() => Page is MainPage);
            Assert.False(app.RootFrame.CanGoBack);
        }

        [Theory]
        [InlineData("t_loc")]
        [InlineData("t_server")]
        public void SaveWithAnEmptyFieldStoresNothing(string field)
        {
            Store(server.Value, loc: "shanghai,CHN", fresh: true);
            Fetched("更新成功！");
            Button(2).Tap();
            Until(() => Page is SettingPage);
            ((TextBox)Page.FindName(field)).Text = "";
            ((TextBox)Page.FindName(field == "t_loc" ? "t_server" : "t_loc")).Text = "changed";
            // The stub's MessageBox writes to the console, so the warning is captured by
            // redirecting Console.Out; finally restores it even if the tap throws.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Button(2).Tap();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("内容不能为空", output.ToString().Trim());
            Until(() => Page is MainPage);
            // Nothing is stored, not even the field that was filled in.
            Assert.Equal(new[] { "shanghai,CHN", server.Value }, new[] { "loc.txt", "server.txt" }.Select(Stored));
        }

        [Fact]
        public void ReplyWithTooFewFieldsIsNeitherShownNorCached()
        {
            Store(server.Value, loc: "nowhere,XX");
            Fetched("更新失败114");
            Assert.Equal(Colors.Red, Colour("zhuangtai_l"));
            Assert.Equal("---", Text("b_loc"));
            Assert.Null(Stored("weather.txt"));
            Assert.Null(Stored("time.txt"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ServerThatDoesNotAnswerFails(bool isAddress)
        {
            // A refused port and text that is no URI at all end in the same status.
            Store(isAddress ? Refused() : "not a server");
            Start();
            Until(() => Text("zhuangtai_l") == "更新失败2");
            Assert.Equal(Colors.Red, Colour("zhuangtai_l"));
            Assert.Null(Stored("weather.txt"));
        }

        [Fact]
        public void FahrenheitAndMphAreShownAsReceived()
        {
            Store(server.Value, "F", "mph");
            Fetched("更新成功！");
            // The reply's own values, 77 °F, 10 mph and day 0's 59 and 77 °F, are shown
            // unconverted.
            Assert.Equal(new[] { "77", "℉", "10mph", "59℉", "77℉" }, new[] { "b_wendu", "b_wendu_type", "b_fengsu", "s_wendu_l_1", "s_wendu_h_1" }.Select(Text));
        }
    }
}
