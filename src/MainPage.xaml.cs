/*
 * Shows current weather and a five-day forecast for one location on a phone page, fetched from a
 * SOAP web service and cached in isolated storage. On load the page either redraws a cached reply
 * less than ten minutes old or starts a refresh. A refresh runs Get_weather on a new thread, which
 * resets the controls, loads or seeds the settings files and sends an asynchronous request. The
 * request's completion handler passes the '&'-separated reply to update_frm. All control changes
 * go through Dispatcher.BeginInvoke, and the shared is_stop flag decides both whether a reply is
 * applied and whether the third app bar button shows refresh or stop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.IsolatedStorage;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Threading;
using System.Threading;
using Microsoft.Phone.Shell;

namespace PocketWeather
{
    public partial class MainPage : PhoneApplicationPage
    {
        //旧的数据的缓存（文件存储）。
        public static string loc_path = "loc.txt";
        /// <summary>
        /// Each setting lives in its own isolated-storage text file that Txt_File_Reader reads
        /// whole; time_path holds the Unix seconds of the last good fetch and weather_path holds
        /// the raw reply.
        /// </summary>
        public static string server_path = "server.txt";
        public static string degree_path = "degree.txt";
        public static string wind_path = "wind.txt";
        public static string time_path = "time.txt";
        public static string weather_path = "weather.txt";

        //默认的数据。
        public static string loc = "hefei,CHN";
        /// <summary>
        /// These values are written to the settings files on a refresh when any of the four files
        /// is missing, and are replaced by the file contents when all four exist; being static,
        /// they are shared by every instance of this page.
        /// </summary>
        public static string server = "http://weather.example:1145/Service1.asmx";
        /// <summary>
        /// degree is compared only with "C" and wind only with "ms"; any other value makes the
        /// converters keep Fahrenheit and mph.
        /// </summary>
        public static string degree = "C";
        public static string wind = "ms";
        public static string weather_inf_temp = "";
        /// <summary>
        /// last_update_time is only filled from the time file at load; update_frm writes the file
        /// directly and does not change this field.
        /// </summary>
        public static long last_update_time = 0;

        //非持久化的数据。
        private bool is_stop = true;
        /// <summary>
        /// is_stop starts true so the button shows refresh before any fetch; th_get_weather only
        /// holds the latest refresh thread and is never joined or aborted here.
        /// </summary>
        private Thread th_get_weather;

        //初始化方法。
        public MainPage()
        {
            InitializeComponent();
            //页面加载
            Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        //页面加载。
        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            //清空历史跳转记录。
            while (NavigationService.CanGoBack)
            {
                // Removing every back entry makes this page the root of the navigation journal, so
                // the back key leaves the app instead of returning to an earlier page.
                NavigationService.RemoveBackEntry();
            }

            IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication();
            // Both cache files must exist for the cache to be used; if either is missing, a fresh
            // fetch starts.
            try
            {
                //读取最后更新时间和最后更新内容。
                //更新
                if (isf.FileExists(time_path) && isf.FileExists(weather_path))
                {
                    last_update_time = long.Parse(Txt_File_Reader(time_path));
                    weather_inf_temp = Txt_File_Reader(weather_path);
                    // The cache counts as fresh for 600 seconds (ten minutes), measured in the
                    // Unix seconds written by update_frm. An empty time file makes long.Parse
                    // throw, and the catch below falls back to a fresh fetch.
                    if (time_now() - last_update_time < 600)
                    {
                        // This runs on the UI thread and starts no thread, so is_stop stays true
                        // and the button keeps showing refresh.
                        update_frm(weather_inf_temp, true);
                    }
                    else
                    {
                        Start_get();
                        // menuItem2_zhuangtai is called after Start_get has cleared is_stop, so
                        // the button switches to stop.
                        menuItem2_zhuangtai();
                    }
                }
                else
                {
                    //没有缓存文件时也重新获取。
                    Start_get();
                    menuItem2_zhuangtai();
                }
            }
            catch
            {
                // This is reached when the time file does not parse or storage access fails; the
                // page then behaves as if there were no cache.
                Start_get();
                menuItem2_zhuangtai();
            }
        }

        //现在的时间。
        private long time_now()
        {
            // Returns whole seconds since the Unix epoch in UTC, and the cast truncates, so 12.9
            // elapsed seconds become 12. The freshness check and the stored stamp both use this,
            // so they compare on the same scale.
            System.DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            System.DateTime nowTime = System.DateTime.UtcNow;
            TimeSpan span = nowTime - startTime;
            return (long)span.TotalSeconds;
        }

        //开始更新。
        private void Start_get()
        {
            // Each refresh starts a new thread. That thread only loads settings and issues the
            // asynchronous request, then ends.
            // is_stop is cleared before the thread starts, so a failure on that thread is reported
            // rather than taken for a stop.
            is_stop = false;
            th_get_weather = new Thread(Get_weather);
            th_get_weather.Start();
        }

        //停止更新。
        private void Stop_get()
        {
            // Stop_get cancels neither the web request nor the thread. It only sets is_stop, so
            // client_Get_WeatherCompleted drops a later reply and the failure handlers stay quiet.
            update_zhuangtai("已停止", 4);
            is_stop = true;
        }

        //华氏度转换。
        private static string F_to_C(double F, string type)
        {
            if (type == "C")
            {
                // Math.Round with no mode rounds halves to even. Example: 50 °F gives (50 - 32) /
                // 1.8 = 10, shown as "10℃". Any type other than "C" returns the input unrounded
                // with ℉.
                double C = Math.Round((F - 32) / 1.8, 0);
                return C.ToString() + "℃";
            }
            else
            {
                return F.ToString() + "℉";
            }

        }

        //dark或light模式下，显示对应的图片。
        private static int Get_l_or_d()
        {
            // Reads the platform resource that is Visible under the light theme. The result
            // indexes the first dimension of the picture arrays in update_frm and start_frm, so 0
            // picks the "_d" files and 1 picks the "_l" files.
            Visibility themeVisibility = (Visibility)Application.Current.Resources["PhoneLightThemeVisibility"];
            if (themeVisibility == Visibility.Visible)
            {
                return 0;//0就是light
            }
            else
            {
                return 1;//1就是dark
            }
        }

        //风速转换。
        private static string mph_to_ms(double mph, string type)
        {
            if (type == "ms")
            {
                // Example: 10 mph × 0.44704 = 4.4704, rounded to 4 and shown as "4m/s"; any type
                // other than "ms" shows the mph value unchanged.
                double ms = Math.Round(mph*0.44704, 0);
                return ms.ToString() + "m/s";
            }
            else
            {
                return mph.ToString() + "mph";
            }

        }

        //写文本文件。
        private void Txt_File_Writer(string inf, string path)
        {
            try
            {
                using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // FileMode.Create replaces any existing file, so each write stores exactly
                    // inf. Any exception is swallowed, which leaves the earlier file or no file,
                    // and the caller is not told.
                    using (IsolatedStorageFileStream isfs = new IsolatedStorageFileStream(path, System.IO.FileMode.Create, isf))
                    {
                        using (StreamWriter sw = new StreamWriter(isfs))
                        {
                            sw.Write(inf);
                        }
                    }
                }
            }
            catch
            {
            }
        }
            
        //读文本文件。
        private string Txt_File_Reader(string path)
        {
            try
            {
                using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // A missing file and any read error both return an empty string, so callers
                    // cannot tell them apart from an empty file; MainPage_Loaded and Get_weather
                    // call FileExists themselves before reading.
                    if (isf.FileExists(path))
                    {
                        using (IsolatedStorageFileStream isfs = new IsolatedStorageFileStream(path, System.IO.FileMode.Open, FileAccess.Read, isf))
                        {
                            using (StreamReader sr = new StreamReader(isfs))
                            {
                                return sr.ReadToEnd();
                            }
                        }
                    }
                    else
                        return "";
                }
            }
            catch
            {
                return "";
            }

        }

        #region 天气更新。

        //天气抓取。
        private void Get_weather()
        {
            //本地数据。
            try
            {
                // This runs on the refresh thread, so start_frm and every status update are posted
                // to the dispatcher, and the placeholders are queued before any network work.
                start_frm();


                update_zhuangtai("正在读取配置文件中...", 1);

                IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication();
                // The settings are read only when all four files exist; otherwise all four are
                // rewritten from the current static values, which overwrites any that did exist.
                if (isf.FileExists(loc_path) && isf.FileExists(server_path) && isf.FileExists(degree_path) && isf.FileExists(wind_path))
                {
                    loc = Txt_File_Reader(loc_path);
                    server = Txt_File_Reader(server_path);
                    degree = Txt_File_Reader(degree_path);
                    wind = Txt_File_Reader(wind_path);
                }
                else
                {
                    Txt_File_Writer(loc, loc_path);
                    Txt_File_Writer(server, server_path);
                    Txt_File_Writer(degree, degree_path);
                    Txt_File_Writer(wind, wind_path);
                }
            }
            catch
            {
                // A failure here is reported, but the network step below still runs with whatever
                // settings were loaded.
                if (!is_stop)
                {
                    update_zhuangtai("更新失败1", 3);
                    menuItem2_zhuangtai();
                }
            }

            try
            {
                //网络数据。
                update_zhuangtai("正在接收天气信息中...", 1);

                // The endpoint is built from the server setting on every refresh, and a malformed
                // address throws into the catch below. Get_weatherAsync returns at once, after
                // which the thread ends.
                Get_Weather_Service.Service1SoapClient client = new Get_Weather_Service.Service1SoapClient(new BasicHttpBinding(), new EndpointAddress(server));
                client.Get_weatherCompleted += new EventHandler<Get_Weather_Service.Get_weatherCompletedEventArgs>(client_Get_WeatherCompleted);
                client.Get_weatherAsync(loc);
            }
            catch
            {
                if (!is_stop)
                {
                    update_zhuangtai("更新失败2", 3);
                    menuItem2_zhuangtai();
                }
            }
        }

        //数据获取成功。
        void client_Get_WeatherCompleted(object sender, Get_Weather_Service.Get_weatherCompletedEventArgs e)
        {
            // While is_stop is true, a reply is dropped without touching the controls or the
            // cache, and the button already shows refresh.
            if (e.Error == null && !e.Cancelled)
            {
                string weather_inf = e.Result;
                //更新
                if (!is_stop)
                {
                    update_zhuangtai("正在更新窗体控件中...", 1);
                    // Fetched replies take the default from_cache false, so a well-formed one is
                    // written to the cache with a new stamp.
                    update_frm(weather_inf);
                }
            }
            else
            {
                //获取失败
                if (!is_stop)
                {
                    update_zhuangtai("更新失败2", 3);
                    menuItem2_zhuangtai();
                }
            }
        }

        //更新窗体控件。
        private void update_frm(string weather_inf, bool from_cache = false)
        {
            //对返回的天气信息作处理。
            char[] charSeparators = new char[] { '&' };
            //以'&'为标志分片。
            string[] weather_split = weather_inf.Split(charSeparators);
            // The reply must split into at least 24 fields. Fields 0 to 3 are the current weather
            // code, the temperature in °F, the humidity and a space-separated wind string. Each
            // forecast day then takes four fields (code, low, high, date) at 4-7, 8-11, 12-15,
            // 16-19 and 20-23, and field 24, if present, is the location.
            if (weather_split.Length >= 24)
            {
                // The timestamp and raw payload are cached only for well-formed fetched payloads,
                // before the controls are filled. The timestamp is the time of parsing, not of the
                // fetch. A payload shown from the cache is not written again, so it keeps its stamp
                // and the cache still expires.
                if (!from_cache)
                {
                    Txt_File_Writer(time_now().ToString(), time_path);
                    Txt_File_Writer(weather_inf, weather_path);
                }
                // The parsing happens inside this queued lambda on the UI thread. Weather codes
                // must be integers from 0 to 9 to index weather_type and each row of weather_pic,
                // and temperatures and wind speed must parse as doubles.
                this.Dispatcher.BeginInvoke(() =>
                {

                    //图片Link
                    BitmapImage pic_0_d = new BitmapImage(new Uri("0__d.png", UriKind.Relative));
                    BitmapImage pic_0_l = new BitmapImage(new Uri("0__l.png", UriKind.Relative));
                    BitmapImage pic_1_d = new BitmapImage(new Uri("1__d.png", UriKind.Relative));
                    BitmapImage pic_1_l = new BitmapImage(new Uri("1__l.png", UriKind.Relative));
                    BitmapImage pic_2_d = new BitmapImage(new Uri("2__d.png", UriKind.Relative));
                    BitmapImage pic_2_l = new BitmapImage(new Uri("2__l.png", UriKind.Relative));
                    BitmapImage pic_3_d = new BitmapImage(new Uri("3__d.png", UriKind.Relative));
                    BitmapImage pic_3_l = new BitmapImage(new Uri("3__l.png", UriKind.Relative));
                    BitmapImage pic_4_d = new BitmapImage(new Uri("4__d.png", UriKind.Relative));
                    BitmapImage pic_4_l = new BitmapImage(new Uri("4__l.png", UriKind.Relative));
                    BitmapImage pic_5_d = new BitmapImage(new Uri("5__d.png", UriKind.Relative));
                    BitmapImage pic_5_l = new BitmapImage(new Uri("5__l.png", UriKind.Relative));
                    BitmapImage pic_6_d = new BitmapImage(new Uri("6__d.png", UriKind.Relative));
                    BitmapImage pic_6_l = new BitmapImage(new Uri("6__l.png", UriKind.Relative));
                    BitmapImage pic_7_d = new BitmapImage(new Uri("7__d.png", UriKind.Relative));
                    BitmapImage pic_7_l = new BitmapImage(new Uri("7__l.png", UriKind.Relative));
                    BitmapImage pic_8_d = new BitmapImage(new Uri("8__d.png", UriKind.Relative));
                    BitmapImage pic_8_l = new BitmapImage(new Uri("8__l.png", UriKind.Relative));
                    BitmapImage pic_9_d = new BitmapImage(new Uri("9__d.png", UriKind.Relative));
                    BitmapImage pic_9_l = new BitmapImage(new Uri("9__l.png", UriKind.Relative));
                    //天气类型
                    string[] weather_type = 
                    {"阴",
                    "小雨",
                    "雾",
                    "多云",
                    "雪",
                    "雷雨",
                    "晴",
                    "风",
                    "大雨",
                    "冰雹"};

                    //图片内置
                    BitmapImage[,] weather_pic ={
                    {pic_0_d,pic_1_d,pic_2_d,pic_3_d,pic_4_d,pic_5_d,pic_6_d,pic_7_d,pic_8_d,pic_9_d},
                    {pic_0_l,pic_1_l,pic_2_l,pic_3_l,pic_4_l,pic_5_l,pic_6_l,pic_7_l,pic_8_l,pic_9_l},
                    };

                    //开始更新
                    //当前天气
                    b_wendu.Text = F_to_C(double.Parse(weather_split[1]),degree);
                    // Drops the last character, the unit symbol that F_to_C added, because
                    // b_wendu_type shows the unit on its own; the forecast temperatures keep
                    // theirs.
                    b_wendu.Text = b_wendu.Text.Substring(0, b_wendu.Text.Length - 1);
                    b_shidu.Text = weather_split[2] + "%";
                    b_tianqi.Text = weather_type[int.Parse(weather_split[0])];
                    b_pic.Source = null;
                    b_pic.Source = weather_pic[Get_l_or_d(),int.Parse(weather_split[0])];

                    // wind_split[0] is the speed in mph. wind_split[2], present only when there
                    // are at least three parts, is an English direction word; unmatched words and
                    // shorter strings leave "---".
                    string[] wind_split = weather_split[3].Split(' ');
                    b_fengsu.Text = mph_to_ms(double.Parse(wind_split[0]),wind);
                    string zhuan_fengxiang = "---";
                    if (wind_split.Length >= 3)
                    {
                        switch (wind_split[2])
                        {
                            case "Northwest":
                                zhuan_fengxiang = "西北风";
                                break;
                            case "North":
                                zhuan_fengxiang = "北风";
                                break;
                            case "Northeast":
                                zhuan_fengxiang = "东北风";
                                break;
                            case "West":
                                zhuan_fengxiang = "西风";
                                break;
                            case "East":
                                zhuan_fengxiang = "东风";
                                break;
                            case "Southwest":
                                zhuan_fengxiang = "西南风";
                                break;
                            case "South":
                                zhuan_fengxiang = "南风";
                                break;
                            case "Southeast":
                                zhuan_fengxiang = "东南风";
                                break;
                            default:
                                break;
                        }
                    }
                    b_fengxiang.Text = zhuan_fengxiang;

                    //温度单位
                    if (degree == "C")
                    {
                        b_wendu_type.Text = "℃";
                    }
                    else
                    {
                        b_wendu_type.Text = "℉";
                    }
                    

                    //预报1
                    s_date_1.Text = weather_split[7];
                    s_wendu_l_1.Text = F_to_C(double.Parse(weather_split[5]), degree);
                    s_wendu_h_1.Text = F_to_C(double.Parse(weather_split[6]), degree);
                    s_tianqi_1.Text = weather_type[int.Parse(weather_split[4])];
                    s_pic_1.Source = null;
                    // Get_l_or_d is called for each picture, so every image follows the theme that
                    // is active when the lambda runs.
                    s_pic_1.Source = weather_pic[Get_l_or_d(), int.Parse(weather_split[4])];

                    //预报2
                    s_date_2.Text = weather_split[11];
                    s_wendu_l_2.Text = F_to_C(double.Parse(weather_split[9]), degree);
                    s_wendu_h_2.Text = F_to_C(double.Parse(weather_split[10]), degree);
                    s_tianqi_2.Text = weather_type[int.Parse(weather_split[8])];
                    s_pic_2.Source = null;
                    s_pic_2.Source = weather_pic[Get_l_or_d(), int.Parse(weather_split[8])];

                    //预报3
                    s_date_3.Text = weather_split[15];
                    s_wendu_l_3.Text = F_to_C(double.Parse(weather_split[13]), degree);
                    s_wendu_h_3.Text = F_to_C(double.Parse(weather_split[14]), degree);
                    s_tianqi_3.Text = weather_type[int.Parse(weather_split[12])];
                    s_pic_3.Source = null;
                    s_pic_3.Source = weather_pic[Get_l_or_d(), int.Parse(weather_split[12])];

                    //预报4
                    s_date_4.Text = weather_split[19];
                    s_wendu_l_4.Text = F_to_C(double.Parse(weather_split[17]), degree);
                    s_wendu_h_4.Text = F_to_C(double.Parse(weather_split[18]), degree);
                    s_tianqi_4.Text = weather_type[int.Parse(weather_split[16])];
                    s_pic_4.Source = null;
                    s_pic_4.Source = weather_pic[Get_l_or_d(), int.Parse(weather_split[16])];

                    //预报5
                    s_date_5.Text = weather_split[23];
                    s_wendu_l_5.Text = F_to_C(double.Parse(weather_split[21]), degree);
                    s_wendu_h_5.Text = F_to_C(double.Parse(weather_split[22]), degree);
                    s_tianqi_5.Text = weather_type[int.Parse(weather_split[20])];
                    s_pic_5.Source = null;
                    s_pic_5.Source = weather_pic[Get_l_or_d(), int.Parse(weather_split[20])];

                    //位置
                    b_loc.Text = (weather_split.Length > 24 ? weather_split[24] : null) ?? "";
                    });

                // This is queued after the control lambda, so the success text appears once the
                // controls are filled. Setting is_stop true makes the button return to refresh.
                update_zhuangtai("更新成功！", 2);
                is_stop = true;
                menuItem2_zhuangtai();
            }
            else
            {
                // A short reply ends the refresh without writing the cache, and the controls keep
                // what they showed, which after a fetch are the start_frm placeholders.
                update_zhuangtai("更新失败114", 3);
                is_stop = true;
                menuItem2_zhuangtai();
            }
        }
        /// <summary>
        /// Resets every field that update_frm fills to "---" and every picture to the empty image
        /// for the current theme, which clears values from earlier data before a refresh.
        /// </summary>
        private void start_frm()
        {
            this.Dispatcher.BeginInvoke(() =>
            {
                string s_nothing = "---";
                //图片
                BitmapImage b_pic_d = new BitmapImage(new Uri("e__d.png", UriKind.Relative));
                BitmapImage b_pic_l = new BitmapImage(new Uri("e__l.png", UriKind.Relative));
                BitmapImage[] weather_pic_nothing ={ b_pic_d, b_pic_l };

                //当前天气
                b_wendu.Text = s_nothing;
                b_shidu.Text = s_nothing;
                b_tianqi.Text = s_nothing;
                b_pic.Source = null;
                b_pic.Source = weather_pic_nothing[Get_l_or_d()];

                //温度单位
                b_wendu_type.Text = s_nothing;

                b_fengsu.Text = s_nothing;
                b_fengxiang.Text = s_nothing;

                //预报1
                s_date_1.Text = s_nothing;
                s_wendu_l_1.Text = s_nothing;
                s_wendu_h_1.Text = s_nothing;
                s_tianqi_1.Text = s_nothing;
                s_pic_1.Source = null;
                s_pic_1.Source = weather_pic_nothing[Get_l_or_d()];

                //预报2
                s_date_2.Text = s_nothing;
                s_wendu_l_2.Text = s_nothing;
                s_wendu_h_2.Text = s_nothing;
                s_tianqi_2.Text = s_nothing;
                s_pic_2.Source = null;
                s_pic_2.Source = weather_pic_nothing[Get_l_or_d()];

                //预报3
                s_date_3.Text = s_nothing;
                s_wendu_l_3.Text = s_nothing;
                s_wendu_h_3.Text = s_nothing;
                s_tianqi_3.Text = s_nothing;
                s_pic_3.Source = null;
                s_pic_3.Source = weather_pic_nothing[Get_l_or_d()];

                //预报4
                s_date_4.Text = s_nothing;
                s_wendu_l_4.Text = s_nothing;
                s_wendu_h_4.Text = s_nothing;
                s_tianqi_4.Text = s_nothing;
                s_pic_4.Source = null;
                s_pic_4.Source = weather_pic_nothing[Get_l_or_d()];

                //预报5
                s_date_5.Text = s_nothing;
                s_wendu_l_5.Text = s_nothing;
                s_wendu_h_5.Text = s_nothing;
                s_tianqi_5.Text = s_nothing;
                s_pic_5.Source = null;
                s_pic_5.Source = weather_pic_nothing[Get_l_or_d()];

                //位置
                b_loc.Text = s_nothing;
            });
        }
        private void menuItem2_zhuangtai()
        {
            this.Dispatcher.BeginInvoke(() =>
            {
                ApplicationBarIconButton appBar3;
                // Index 2 requires the application bar to have at least three buttons; only that
                // button's text and icon change here.
                appBar3 = ApplicationBar.Buttons[2] as ApplicationBarIconButton;

                // is_stop is read when the queued lambda runs, not when this method is called, so
                // the button reflects any change made before the lambda runs.
                if (is_stop)
                {
                    appBar3.Text = "刷新";
                    appBar3.IconUri = new Uri("refresh_d.png", UriKind.Relative);
                }
                else if (!is_stop)
                {
                    appBar3.Text = "停止";
                    appBar3.IconUri = new Uri("stop_d.png", UriKind.Relative);
                }
            });
        }

        private void update_zhuangtai(string zhuangtai_s, int zhuangtai_i)
        {
            this.Dispatcher.BeginInvoke(() =>
            {
                zhuangtai_l.Text = zhuangtai_s;

                // 1 is orange for progress, 2 green for success, 3 red for failure and 4 blue for
                // a stop; any other value falls back to green.
                switch (zhuangtai_i)
                {
                    case 1: zhuangtai_l.Foreground = new SolidColorBrush(Colors.Orange);break;
                    case 2: zhuangtai_l.Foreground = new SolidColorBrush(Colors.Green); break;
                    case 3: zhuangtai_l.Foreground = new SolidColorBrush(Colors.Red); break;
                    case 4: zhuangtai_l.Foreground = new SolidColorBrush(Colors.Blue); break;
                    default: zhuangtai_l.Foreground = new SolidColorBrush(Colors.Green); break;

                }
            });
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarIconButton_Click_2(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarIconButton_Click_3(object sender, EventArgs e)
        {
            // The handler is already on the UI thread, so this extra BeginInvoke makes
            // menuItem2_zhuangtai's own queued lambda run after Start_get or Stop_get has flipped
            // is_stop. The button then shows the new state: stop after starting and refresh after
            // stopping.
            this.Dispatcher.BeginInvoke(() =>
            {
                if (is_stop)
                {
                    menuItem2_zhuangtai();
                    Start_get();
                }
                else if (!is_stop)
                {
                    menuItem2_zhuangtai();
                    Stop_get();
                }
            });



        }
        #endregion
    }
}
