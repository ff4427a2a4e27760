/*
 * Runs a countdown from hours, minutes and seconds typed into digit-only boxes. One button cycles
 * through Start, Stop and Resume, and its Content text serves as the state that out_start2 acts
 * on. A 27 ms DispatcherTimer recomputes the remaining time from the start instant minus
 * accumulated paused time and publishes it through COUNTT. When the countdown reaches zero, the
 * window is reset with out_restart and a sound plays three times. ctm and unctm swap the border
 * brush and restore the one given at construction.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Media;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Text.RegularExpressions;

namespace WpfClock
{
    /// <summary>
    /// CountdownWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CountdownWindow : Window, INotifyPropertyChanged
    {
        Brush brushori;
        DateTime Timer1;
        /// <summary>
        /// Instant the countdown was started; elapsed time is measured from here.
        /// </summary>
        public System.DateTime recordtime2 = new System.DateTime();
        public System.DateTime stopt2 = new System.DateTime();
        public System.DateTime resumet2 = new System.DateTime();
        public DispatcherTimer timer4 = null;
        public string countt;
        public string COUNTT
        {
            get
            {
                return this.countt;
            }
            set
            {
                this.countt = value;
                OnPropertyChanged("COUNTT");
            }
        }

        public TimeSpan countall = TimeSpan.Zero;
        /// <summary>
        /// Total time spent paused, added to on each Resume and cleared by out_restart, so pauses
        /// do not use up the countdown.
        /// </summary>
        public TimeSpan stoptime2 = TimeSpan.Zero;

        public CountdownWindow()
        {
            InitializeComponent();
        }
        public CountdownWindow(Brush brush)
        {

            InitializeComponent();
            brushori = brush;
            this.cborder.Background = brush;
        }
        public CountdownWindow(System.DateTime item)
        {
            InitializeComponent();
            Timer1 = item;
            out_backcountdown.Visibility = System.Windows.Visibility.Visible;
            out_precountdown.Visibility = System.Windows.Visibility.Collapsed;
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
            out_start2(System.DateTime.Now, count1.Text, count2.Text, count3.Text);
        }

        /// <summary>
        /// The defaults give a ten-minute countdown when the call omits the text values.
        /// </summary>
        public void out_start2(System.DateTime d,string th="0",string tm="10",string ts="0")
        {
            // The timer is built on the first start and again after out_restart clears it; setting
            // DataContext here is what lets the COUNTT binding show values.
            if (timer4 == null)
            {
                this.timer4 = new System.Windows.Threading.DispatcherTimer();
                timer4.Interval = System.TimeSpan.FromMilliseconds(27);
                timer4.Tick += TimerEventHandler3;//设置回调方法
                this.DataContext = this;
            }

            if (out_startbtn.Content.ToString() == "Start")
            {
                int hour, min, sec;
                // TryParse leaves 0 for text that is not a number, so the empty-text check below
                // is what catches blank boxes.
                int.TryParse(th, out hour);
                int.TryParse(tm, out min);
                int.TryParse(ts, out sec);
                if (th == "" || tm == "" || ts == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入时间", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else if ((hour == 0) && (min == 0) &&  (sec == 0))
                {
                    System.Windows.Forms.MessageBox.Show("请输入时间", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else if (!(hour >= 0 && hour <= 23 && min >= 0 && min <= 59))
                {
                    System.Windows.Forms.MessageBox.Show("输入正确的时间是，24小时制", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else
                {
                    recordtime2 = DateTime.Now;
                    // Days are 0, so hour=1, min=5, sec=30 gives 01:05:30.
                    countall = new System.TimeSpan(0, hour, min, sec, 0);
                    timer4.Start();

                    out_startbtn.Content = "Stop";

                    out_precountdown.Visibility = System.Windows.Visibility.Collapsed;
                    out_backcountdown.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (out_startbtn.Content.ToString() == "Stop")
            {
                timer4.Stop();
                // Start of the pause, paired with resumet2 on Resume to add the pause length to
                // stoptime2.
                stopt2 = System.DateTime.Now;

                out_startbtn.Content = "Resume";
            }
            else if (out_startbtn.Content.ToString() == "Resume")
            {
                timer4.Start();

                resumet2 = System.DateTime.Now;
                // Stopping at 10:00:05 and resuming at 10:00:08 adds 3 s, so the display continues
                // from where it was paused.
                TimeSpan off = resumet2 - stopt2;
                stoptime2 = stoptime2 + off;

                out_startbtn.Content = "Stop";
            }
        }

        private void TimerEventHandler3(object sender, System.EventArgs args)
        {
            DateTime dt1 = System.DateTime.Now;
            // Starting at 10:00:00 with 00:10:00 and 30 s paused gives, at 10:04:30, 10 min minus
            // (4:30 minus 0:30), which is 6 min, shown as 00:06:00:000.
            System.TimeSpan remaint = countall - (dt1 - recordtime2 - stoptime2);
            COUNTT = remaint.ToString("hh\\:mm\\:ss\\:fff");
            // Ticks come every 27 ms, so the end is taken as under 20 ms left rather than waiting
            // for exactly zero.
            if (remaint.TotalMilliseconds < 20.0)
            {
                timer4.Stop();
                out_restart();
                ddd();
            }
        }

        private void ddd()
        {
            // The sound file is looked up under the process's current working directory.
            string path = System.Environment.CurrentDirectory + "//sounds//" + "ddd.wav";
            System.Media.SoundPlayer sd = new System.Media.SoundPlayer(path);
            // Each Play would cut off the one before, so the three plays run one after another
            // away from the UI thread.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                sd.PlaySync();
                sd.PlaySync();
                sd.PlaySync();
            });
        }

        private void out_restart_click(object sender, RoutedEventArgs e)
        {
            // The button resets only while paused; in any other state the click does nothing.
            if (out_startbtn.Content.ToString() == "Resume")
            {
                out_restart();
            }
        }

        public void out_restart()
        {
                out_precountdown.Visibility = System.Windows.Visibility.Visible;
                out_backcountdown.Visibility = System.Windows.Visibility.Collapsed;

                this.out_startbtn.Content = "Start";
                // Dropping the timer makes the next out_start2 build a new one, and clearing
                // stoptime2 starts the next run with no paused time.
                this.timer4 = null;
            stoptime2 = TimeSpan.Zero;

        }

        //只允许在输入框输入数字
        private void Tb_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Any non-digit character in the typed text causes the input to be rejected.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);

        }
        //只允许在输入框输入数字
        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks the key handled only when its KeyStates value equals both the value reported
            // for a Ctrl key and the value for V; otherwise the key passes through.
            if ((e.KeyStates == Keyboard.GetKeyStates(Key.LeftCtrl) || e.KeyStates == Keyboard.GetKeyStates(Key.RightCtrl))
                 && (e.KeyStates == (Keyboard.GetKeyStates(Key.V))))
                e.Handled = true;
            else
                e.Handled = false;
        }

        internal void ctm(System.Windows.Media.Brush tm)
        {
            this.cborder.Background = tm;
        }
        internal void unctm()
        {
            this.cborder.Background = brushori;
        }

    }
}
