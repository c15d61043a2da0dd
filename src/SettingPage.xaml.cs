/*
 * Lets the user view and edit four settings: location, server address, temperature unit and wind
 * unit. They are kept both in public static fields that other code can read and in four plain-text
 * files in isolated storage. On load the page reads the files if all four exist, or writes the
 * current static values out otherwise, then mirrors the values into the text boxes and radio
 * buttons. One app bar button restores the built-in defaults on screen only. Another saves through
 * Save_data and goes to the main page, and a third goes there without saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;

namespace PocketWeather
{
    public partial class SettingPage : PhoneApplicationPage
    {
        /// <summary>
        /// Each setting lives in its own file holding only the raw value, and the value is read
        /// back whole with no trimming.
        /// </summary>
        public static string loc_path = "loc.txt";
        public static string server_path = "server.txt";
        public static string degree_path = "degree.txt";
        public static string wind_path = "wind.txt";
        /// <summary>
        /// These initial values are the defaults written on first run. Afterwards they hold the
        /// most recently loaded or saved settings.
        /// </summary>
        public static string loc = "beijing,CHN";
        public static string server = "http://weather.example:1145/Service1.asmx";
        public static string degree = "C";
        public static string wind = "ms";
        // 构造函数
        public SettingPage()
        {
            InitializeComponent();

            this.Loaded += new System.Windows.RoutedEventHandler(SettingPage_Loaded);
        }

        private void SettingPage_Loaded(object sender, RoutedEventArgs e)
        {
            IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
            // If even one file is missing, all four are rewritten from the current static values,
            // so a partly written set is replaced as a whole rather than mixed.
            if (iso.FileExists(loc_path) && iso.FileExists(server_path) && iso.FileExists(degree_path) && iso.FileExists(wind_path))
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
            iso.Dispose();
            t_loc.Text = loc;
            t_server.Text = server;
            // Any stored value other than "C" checks Fahrenheit, and any value other than "ms"
            // checks mph.
            if (degree == "C")
            {
                tem_g_C.IsChecked = true;
            }
            else
            {
                tem_g_F.IsChecked = true;
            }
            if (wind == "ms")
            {
                wind_g_ms.IsChecked = true;
            }
            else
            {
                wind_g_mph.IsChecked = true;
            }
        }
        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            // Only the controls are reset here; nothing is stored until the save button runs
            // Save_data.
            t_loc.Text = "beijing,CHN";
            t_server.Text = "http://weather.example:1145/Service1.asmx";
            tem_g_C.IsChecked = true;
            wind_g_ms.IsChecked = true;
        }

        private void ApplicationBarIconButton_Click_2(object sender, EventArgs e)
        {
            while (this.NavigationService.CanGoBack)
            {
                this.NavigationService.RemoveBackEntry();
            }
            // Save_data runs after the back stack is cleared, and navigation to the main page
            // follows whether or not it accepted the input.
            Save_data();
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarIconButton_Click_3(object sender, EventArgs e)
        {
            while (this.NavigationService.CanGoBack)
            {
                this.NavigationService.RemoveBackEntry();
            }
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        private void Save_data()
        {
            // Both text boxes must be non-empty. Otherwise no static field or file changes, and a
            // message box reports the empty content.
            if (t_loc.Text != "" && t_server.Text != "")
            {
                loc = t_loc.Text;
                server = t_server.Text;
                if (tem_g_C.IsChecked == true)
                {
                    degree = "C";
                }
                else
                {
                    degree = "F";
                }
                if (wind_g_ms.IsChecked == true)
                {
                    wind = "ms";
                }
                else
                {
                    wind = "mph";
                }
                try
                {
                    Txt_File_Writer(loc, loc_path);
                    Txt_File_Writer(server, server_path);
                    Txt_File_Writer(degree, degree_path);
                    Txt_File_Writer(wind, wind_path);
                }
                catch
                {
                    MessageBox.Show("创建文件时发生错误");
                }
            }
            else
            {
                MessageBox.Show("内容不能为空");
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file, so each call leaves exactly the given
        /// string. Exceptions are swallowed here, and the caller is not told.
        /// </summary>
        private void Txt_File_Writer(string inf, string path)
        {
            try
            {
                using (IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(path, System.IO.FileMode.Create, myIsolatedStorage))
                    {
                        using (StreamWriter _writer = new StreamWriter(fileStream))
                        {
                            _writer.Write(inf);
                        }

                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the whole file text, or an empty string when the file is missing or reading
        /// throws. An empty result can therefore mean a missing, unreadable or empty file.
        /// </summary>
        private string Txt_File_Reader(string path)
        {
            try
            {
                using (IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (myIsolatedStorage.FileExists(path))
                    {
                        using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, myIsolatedStorage))
                        {
                            using (StreamReader _reader = new StreamReader(fileStream))
                            {
                                return _reader.ReadToEnd();
                            }
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
