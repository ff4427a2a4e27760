using System.Windows;

namespace WpfClock
{
    /// <summary>
    /// NotificationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NotificationWindow : Window
    {
        /// <summary>
        /// The y of the window's bottom edge, a slot given by MainWindow.GetTopFrom.
        /// </summary>
        public double TopFrom { get; set; }

        public NotificationWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Left = SystemParameters.WorkArea.Right - this.ActualWidth;
            this.Top = TopFrom - this.ActualHeight;
        }

        private void close_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
