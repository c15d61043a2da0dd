/*
 * Sets up the application object by hooking the unhandled-exception handler and building the phone
 * frame once. In debug sessions it also shows the frame-rate counter and keeps the phone awake.
 * The frame is created first but becomes the visual root only after its first navigation
 * completes, and at that point the one-shot handler detaches itself. The lifecycle handlers are
 * empty. Both failure handlers only break into an attached debugger and do nothing otherwise.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PocketWeather
{
    public partial class App : Application
    {
        /// <summary>
        /// 提供对电话应用程序的根框架的轻松访问。
        /// </summary>
        /// <returns>电话应用程序的根框架。</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Guards InitializePhoneApplication, so a second call leaves the existing RootFrame and
        /// its handlers untouched.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        // 构造函数
        public App()
        {
            // 未经捕获的异常的全局处理程序。
            UnhandledException += Application_UnhandledException;

            // 标准 Silverlight 初始化
            InitializeComponent();

            // 特定于电话的初始化
            InitializePhoneApplication();

            // 用于显示时间线的跟踪工具(分析帧速率)，
            if (Debugger.IsAttached)
            {
                // 当当前程序正在调试时，显示当前帧比速计。
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                // 防止应用程序空闲。 请注意，仅在调试应用程序时启用此功能，因为
                // 禁用用户空闲检测在调试应用程序时可防止应用程序进入非活动状态，
                // 因为正在引起调试的事件(如击键和鼠标移动)不重置空闲检测。
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // 启动应用程序时执行的代码
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // 激活应用程序(使其从后台转到前台)时执行的代码
        //此代码在首次启动应用程序时不运行
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // 停用应用程序(将其发送到后台)时执行的代码
        //此代码在应用程序关闭时不运行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 关闭应用程序时执行的代码(例如，用户点击“后退”)
        //此代码在应用程序停用时不运行
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // 导航失败时执行的代码
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            // Without an attached debugger nothing happens here, and the failure is not marked as
            // handled.
            if (Debugger.IsAttached)
            {
                // 导航已失败；强行进入调试器
                Debugger.Break();
            }
        }

        // 出现未经处理的异常时执行的代码
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The exception is only broken on when debugging; e.Handled is never set here.
            if (Debugger.IsAttached)
            {
                // 出现未经处理的异常；强行进入调试器
                Debugger.Break();
            }
        }

        #region 电话应用程序初始化

        // 避免双重初始化
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // 创建框架但先不要将它设置为 RootVisual；这将使
            // 启动屏幕保持活动状态，直到准备呈现第一个应用程序页。
            RootFrame = new PhoneApplicationFrame();
            // Navigated fires after the first page loads, and CompleteInitializePhoneApplication
            // uses it to swap the frame in as the visual root.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 处理导航失败
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 确保不再进行初始化
            phoneApplicationInitialized = true;
        }

        // 请勿向此方法添加任何其他代码
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // 将 RootVisual 设置为允许呈现应用程序，这样就可以取消启动屏幕
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 删除此处理程序，因为在导航至第一个 Page 加载期间不再需要该处理程序
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion
    }
}
