/*
 * Runs a stopwatch in a draggable window. One button cycles Start, Stop and Resume, using its
 * Content text as the state. A 27 ms DispatcherTimer recomputes elapsed time from the start
 * instant minus total paused time and publishes it through Timer3 for binding. The reset button
 * acts only while paused, and stm and unstm swap the border brush and restore the one from the
 * Brush constructor.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace WpfClock
{
    /// <summary>
    /// StopWatchWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StopWatchWindow : Window, INotifyPropertyChanged
    {
        public Brush brushori;
        DateTime Timer1;
        /// <summary>
        /// Start instant passed to out_start; elapsed time is measured from here.
        /// </summary>
        DateTime out_currenttime;
        public System.DateTime out_stopt = new System.DateTime();
        public System.DateTime out_resumet = new System.DateTime();

        public DispatcherTimer Timer2 = null;
        public string timer3;
        public string Timer3
        {
            get
            {
                return this.timer3;
            }
            set
            {
                this.timer3 = value;
                OnPropertyChanged("Timer3");
            }
        }

        /// <summary>
        /// Sum of all pauses, grown on each Resume and cleared by out_restart.
        /// </summary>
        public TimeSpan out_stoptime = TimeSpan.Zero;

        public StopWatchWindow()
        {
            InitializeComponent();
        }
        public StopWatchWindow(Brush brush)
        {

            InitializeComponent();
            brushori = brush;
            this.sborder.Background = brush; 
        }
        public StopWatchWindow(System.DateTime item)
        {
            InitializeComponent();
            Timer1 = item;
            out_backstopwatch.Visibility = System.Windows.Visibility.Visible;
            out_prestopwatch.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // if PropertyChanged is not null then use it to raise the PropertyChanged event
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private void out_start_click(object sender, RoutedEventArgs e)
        {
            out_start(System.DateTime.Now);
        }

        public void out_start(System.DateTime d)
        {
            // The running panel is shown on every call, whichever state the button is in.
            out_prestopwatch.Visibility = System.Windows.Visibility.Collapsed;
            out_backstopwatch.Visibility = System.Windows.Visibility.Visible;

            // Created on first use and again after out_restart sets it to null; the DataContext
            // set here lets the Timer3 binding show values.
            if (Timer2 == null)
            {
                this.Timer2 = new System.Windows.Threading.DispatcherTimer();
                Timer2.Interval = System.TimeSpan.FromMilliseconds(27);
                Timer2.Tick += TimerEventHandler3;//设置回调方法
                this.DataContext = this;
            }

            if (out_startbtn.Content.ToString() == "Start")
            {
                // Taken from the caller, so out_start can be driven with an instant other than
                // now.
                out_currenttime = d;
                Timer2.Start();
                out_startbtn.Content = "Stop";
            }
            else if (out_startbtn.Content.ToString() == "Stop")
            {
                Timer2.Stop();
                out_startbtn.Content = "Resume";
                out_stopt = System.DateTime.Now;


            }
            else if (out_startbtn.Content.ToString() == "Resume")
            {
                Timer2.Start();
                out_startbtn.Content = "Stop";
                out_resumet = System.DateTime.Now;
                // Pausing at 10:00:05 and resuming at 10:00:08 adds 3 s here.
                TimeSpan off = out_resumet - out_stopt;
                out_stoptime = out_stoptime + off;

            }
        }

        private void TimerEventHandler3(object sender, System.EventArgs args)
        {
            DateTime dt1 = System.DateTime.Now;
            // Starting at 10:00:00 with 3 s paused gives, at 10:00:10, 10 s minus 3 s, shown as
            // 00:00:07:000. The hh specifier shows only the hours part, so days are dropped from
            // the text.
            System.TimeSpan elapsed = dt1 - out_currenttime - out_stoptime;
            Timer3 = elapsed.ToString("hh\\:mm\\:ss\\:fff");
        }

        private void out_restart_click(object sender, RoutedEventArgs e)
        {
            out_restart();
        }

        public void out_restart()
        {

            // Only a paused stopwatch is reset; while it is running or not yet started, the call
            // does nothing.
            if (out_startbtn.Content.ToString() == "Resume")
            {
                out_prestopwatch.Visibility = System.Windows.Visibility.Visible;
                out_backstopwatch.Visibility = System.Windows.Visibility.Collapsed;

                this.out_startbtn.Content = "Start";
                // The next out_start builds a fresh timer and starts with zero paused time.
                this.Timer2 = null;

                out_stoptime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Replaces the border brush; unstm puts back brushori, which stays null unless the Brush
        /// constructor was used.
        /// </summary>
        internal void stm(System.Windows.Media.Brush tmbrush)
        {
            this.sborder.Background = tmbrush;
        }
        internal void unstm()
        {
            this.sborder.Background = brushori;
        }
    }
}
