/*
 * Shows the current time as HH:mm:ss in a draggable window, refreshed every 300 ms by a
 * DispatcherTimer. Each tick writes Timer2, which raises PropertyChanged, so bindings against the
 * window update; the window is its own DataContext. The border colour can be swapped with atm and
 * put back with unatm, which restores the brush passed to the Brush constructor.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;

namespace WpfClock
{
    /// <summary>
    /// AlarmWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the Brush constructor, and restored by unatm; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private Brush brushori;
        public string timer2;
        public string Timer2
        {
            get
            {
                return this.timer2;
            }
            set
            {
                this.timer2 = value;
                OnPropertyChanged("Timer2");
            }
        }
        public AlarmWindow()
        {
            InitializeComponent();
            DispatcherTimer dt = new DispatcherTimer();
            dt.Interval = System.TimeSpan.FromMilliseconds(300);
            dt.Tick += TimerEventHandler;
            dt.Start();
            // Stops the timer when the window closes so its ticks end with the window.
            this.Closed += delegate { dt.Stop(); };
            this.DataContext = this;
            // Fills Timer2 at once so the text is not blank during the 300 ms before the first
            // tick.
            TimerEventHandler(null, null);
        }
        public AlarmWindow(Brush brush)
        {
            InitializeComponent();   //尝试连接到 XAML 内的已命名对象.要做到这一点, InitializeComponent 通过对使用 x:Name 
          

            DispatcherTimer dt = new DispatcherTimer();
            dt.Interval = System.TimeSpan.FromMilliseconds(300);
            dt.Tick += TimerEventHandler;
            dt.Start();
            this.Closed += delegate { dt.Stop(); };
            this.DataContext = this;
            TimerEventHandler(null, null);

            this.brushori = brush;
            this.aborder.Background = brush;
        }
        private void TimerEventHandler(object sender, System.EventArgs args)
        {
            DateTime dt = System.DateTime.Now;
            this.Timer2 = dt.ToString("HH:mm:ss");
        }
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // DragMove requires the left button to be down, so this check guards the call.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        public void atm(Brush tm)
        {
            aborder.Background = tm;
        }
        internal void unatm()
        {
            this.aborder.Background = brushori;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // if PropertyChanged is not null then use it to raise the PropertyChanged event
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
