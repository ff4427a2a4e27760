/*
 * Runs a desk clock window that shows the time in a zone read from advanced.ini, posts on-the-hour
 * and half-hour notices, fires a same-day alarm, and drives a stopwatch and a countdown that can
 * also appear in separate outside windows. A 300 ms DispatcherTimer calls TimerEventHandler, which
 * sets string properties whose setters raise PropertyChanged, and DataContext = this makes those
 * properties the binding source. The stopwatch and the countdown each own a 27 ms timer and keep
 * their state only in their button text, which cycles through Start, Stop and Resume. The alarm,
 * the chimes and the countdown end share notification and ddd, and a tray icon lets the window
 * hide and come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Globalization;
using System.Timers;
using System.Windows.Media;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Media;





namespace WpfClock
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the bound properties below; each is changed through its property so
        /// bindings are told.
        /// </summary>
        public String timer = null;
        public string resttimer = null;
        public String ttm = null;
        public String week = null;
        public String day = null;
        public String stopwatch = null;
        public String count = null;
        public String alarmnote = null;
        /// <summary>
        /// Windows time zone id, read from advanced.ini in the constructor and looked up on every
        /// clock tick.
        /// </summary>
        public String timezone = null;
        /// <summary>
        /// Color strings read by colorset and turned into brushes by Str2brush when an outside
        /// window opens.
        /// </summary>
        public String acolor = null;
        public String ccolor = null;
        public String scolor = null;
        public String itemcolor = null;
        /// <summary>
        /// True from a successful SetAlarm until AlarmOut; only while it is true does the tick
        /// compare now with aimtime.
        /// </summary>
        public bool Isalarmon = false;
        /// <summary>
        /// Total time the stopwatch has spent paused, grown on each Resume and subtracted from the
        /// elapsed time.
        /// </summary>
        public TimeSpan stoptime = TimeSpan.Zero;
        /// <summary>
        /// Countdown length built from the hour, minute and second boxes when Start is pressed.
        /// </summary>
        public TimeSpan countall = TimeSpan.Zero;
        /// <summary>
        /// Total paused time of the countdown, kept the same way as stoptime.
        /// </summary>
        public TimeSpan stoptime2 = TimeSpan.Zero;
        /// <summary>
        /// Today's alarm moment, with seconds set to zero by SetAlarm.
        /// </summary>
        public DateTime aimtime;
        /// <summary>
        /// Start moments of the stopwatch (recordtime) and of the countdown (recordtime2).
        /// </summary>
        public DateTime recordtime;
        public DateTime recordtime2;
        /// <summary>
        /// Moments of the last Stop and Resume; their difference is added to stoptime or stoptime2.
        /// </summary>
        public DateTime stopt;
        public DateTime resumet;
        public DateTime stopt2;
        public DateTime resumet2;
        /// <summary>
        /// Time of the previous clock tick, so a chime fires on only one tick of its second.
        /// </summary>
        public DateTime lasttick;
        /// <summary>
        /// Built on the first Start and set back to null on reset, so the next Start makes a fresh
        /// timer.
        /// </summary>
        private DispatcherTimer timer2 = null;
        private DispatcherTimer timer3 = null;
        public AlarmWindow alarmdialog;
        /// <summary>
        /// Open notification windows; GetTopFrom reads their TopFrom to stack new ones, and
        /// Dialog_Closed removes them.
        /// </summary>
        public static List<NotificationWindow> _dialogs = new List<NotificationWindow>();
        /// <summary>
        /// Outside windows opened by the matching check boxes; each unchecked handler closes every
        /// window in its list and clears it.
        /// </summary>
        public static List<AlarmWindow> AlarmWindowList = new List<AlarmWindow>();
        public static List<StopWatchWindow> StopWindowList = new List<StopWatchWindow>();
        public static List<CountdownWindow> CountdownWindowList = new List<CountdownWindow>();
        /// <summary>
        /// Newest outside windows, which the start, reset and transparency handlers call.
        /// </summary>
        public StopWatchWindow stopdialog;
        public CountdownWindow countdowndialog;
        /// <summary>
        /// Tray icon with Open, Hide and Exit items; it is disposed in Close and in Window_Closing.
        /// </summary>
        public System.Windows.Forms.NotifyIcon notifyIcon;


        /// <summary>
        /// Each setter stores the value and raises PropertyChanged with the property's name; each
        /// getter returns the field.
        /// </summary>
        public string Timer
        {
            set
            {
                timer = value;
                OnPropertyChanged("Timer");
            }
            get
            {
                return timer;
            }
        }

        public string RestTimer
        {
            set
            {
                resttimer = value;
                OnPropertyChanged("RestTimer");
            }
            get
            {
                return resttimer;
            }
        }

        public String TTM
        {
            set
            {
                ttm = value;
                OnPropertyChanged("TTM");
            }
            get
            {
                return ttm;
            }
        }


        public String WEEK
        {

            set
            {
                week = value;
                OnPropertyChanged("WEEK");
            }
            get
            {
                return week;
            }
        }

        public String DAY
        {

            set
            {
                day = value;
                OnPropertyChanged("DAY");
            }
            get
            {
                return day;
            }
        }

        public String Stopwatch
        {

            set
            {
                stopwatch = value;
                OnPropertyChanged("Stopwatch");
            }
            get
            {
                return stopwatch;
            }
        }

        public String COUNT
        {
            set
            {
                count = value;
                OnPropertyChanged("COUNT");
            }
            get
            {
                return count;
            }
        }



        public MainWindow()
        {


            InitializeComponent();
            // The icon file is looked for under the program's startup folder, while advanced.ini
            // and the sounds are looked for under the working directory.
            notifyIcon = new System.Windows.Forms.NotifyIcon
            {
                Text = "闹钟",
                Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.StartupPath + @"\Images\16.ico"),
                Visible = true
            };


            System.Windows.Forms.MenuItem open = new System.Windows.Forms.MenuItem("Open");
            // These are the private Show, Hide and Close overloads below that take a sender and
            // event args, not the Window methods.
            open.Click += new EventHandler(Show);
            System.Windows.Forms.MenuItem hide = new System.Windows.Forms.MenuItem("Hide");
            hide.Click += new EventHandler(Hide);
            System.Windows.Forms.MenuItem exit = new System.Windows.Forms.MenuItem("Exit");
            exit.Click += new EventHandler(Close);

            System.Windows.Forms.MenuItem[] children = new System.Windows.Forms.MenuItem[] { open, hide, exit };
            notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(children);
            // Only a left double-click brings the window back after it was hidden by minimizing.
            notifyIcon.MouseDoubleClick += delegate (object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    Show(sender, e);
            };


            //加载时间信息
            string inipath = System.Environment.CurrentDirectory + "//advanced.ini";
            // Without the key, the default id is used; the id must be one that
            // FindSystemTimeZoneById knows, since each tick looks it up and an unknown id throws.
            timezone = OperateIniFile.read("TimeInfo", "TimeZone", "China Standard Time", inipath);

            //加载颜色信息
            colorset();

            //加载时间
            DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            // At 300 ms several ticks land in each second, which is why the chime checks need
            // lasttick.
            timer.Interval = TimeSpan.FromMilliseconds(300);
            timer.Tick += new EventHandler(TimerEventHandler);
            timer.Start();
            this.DataContext = this;
            // Called once directly so the texts are filled before the first tick.
            TimerEventHandler(null, null);

        }

        /// <summary>
        /// Keeps the outer colors as strings for outside windows opened later, and paints the four
        /// inner borders at once; each missing key falls back to the default given.
        /// </summary>
        private void colorset()
        {
            //预设界面的颜色，，主要是分为各个区块，，区块分为2个部份，，一个是最外面的，，赐给这一部份颜色，，还有有里面个部份的颜色，，
            string inipath = System.Environment.CurrentDirectory + "//advanced.ini";
            acolor = OperateIniFile.read("Color", "acolor", "#FFCBCAC9", inipath);

            ccolor = OperateIniFile.read("Color", "scolor", "#FFCBCAC9", inipath);

            scolor = OperateIniFile.read("Color", "ccolor", "#FFCBCAC9", inipath);

            string scolorin = OperateIniFile.read("ColorIn", "scolorin", "#FFCBCAC9", inipath);
            sboederin.Background = Str2brush(scolorin);

            string ccolorin = OperateIniFile.read("ColorIn", "ccolorin", "#FFCBCAC9", inipath);
            cboederin.Background = Str2brush(ccolorin);

            string acolorin1 = OperateIniFile.read("ColorIn", "acolorin1", "#D0272E38", inipath);
            aborderin1.Background = Str2brush(acolorin1);

            string acolorin2 = OperateIniFile.read("ColorIn", "acolorin2", "#FF0F1620", inipath);
            aborderin2.Background = Str2brush(acolorin2);

        }

        private void Show(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            this.WindowState = WindowState.Normal;
            this.Activate();
        }
        private void Hide(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
        private void Close(object sender, EventArgs e)
        {
            // Shutdown ends the application, and disposing the tray icon removes it from the
            // notification area.
            Application.Current.Shutdown();
            notifyIcon.Dispose();
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                // Minimizing hides the window, leaving the tray icon to restore it; this is
                // Window.Hide, not the overload above.
                this.Hide();
            }
        }

        /// <summary>
        /// Disposes the tray icon when the window closes and lets the close go ahead.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            notifyIcon.Dispose();
            e.Cancel = false;
        }

        //加载时间
        private void TimerEventHandler(Object sender, EventArgs args)
        {
            DateTime now = DateTime.Now;
            // Only the HH:mm:ss text is converted to the chosen zone; the AM/PM mark, weekday and
            // date below come from local now, with en-US names.
            TimeZoneInfo targetZone = TimeZoneInfo.FindSystemTimeZoneById(timezone);
            DateTime zonetime = TimeZoneInfo.ConvertTime(now, targetZone);
            Timer = zonetime.ToString("HH:mm:ss");
            TTM = now.ToString("tt", CultureInfo.CreateSpecificCulture("en-US"));
            WEEK = CultureInfo.CreateSpecificCulture("en-US").DateTimeFormat.GetDayName(now.DayOfWeek);
            DAY = now.ToString("yyyy/MM/dd");

            //整点报时
            if (zdbs.IsChecked == true)
            {
                // Only the first tick in second zero gives a notice, the one after a tick in
                // another second.
                if (now.Minute == 0 && now.Second == 0 && lasttick.Second != 0)
                {
                    notification("现在时间" + now.Hour.ToString() + "点整", "");
                }

            }

            if (bdbs.IsChecked == true)
            {
                // Same one-tick rule as the hourly notice, at minute 30.
                if (now.Minute == 30 && now.Second == 0 && lasttick.Second != 0)
                {
                    notification("现在时间" + now.Hour.ToString() + "时" + now.Minute.ToString() + "分", "");
                }
            }

            if (Isalarmon == true)
            {
                // Seconds, Minutes and Hours are the parts of the gap, so the test passes while
                // the gap is under one second either way. Example: aimtime 07:30:00 and now
                // 07:29:59.8 give off 00:00:00.2, and the alarm fires; AlarmOut clears Isalarmon,
                // so later ticks that still fall in this window do not fire again.
                TimeSpan off = aimtime - now;
                if (Math.Abs(off.Seconds) < 1)
                {
                    if (off.Hours == 0)
                    {
                        if (off.Minutes == 0)
                        {
                            AlarmOut();
                        }
                    }
                }
            }
            // Stored after the checks so the next tick compares against this one.
            lasttick = now;


        }



        /// <summary>
        /// Checks the hour and minute boxes before SetAlarm, which parses them again with no checks
        /// and so relies on this.
        /// </summary>
        private void setalarm(object sender, RoutedEventArgs e)
        {
            string text_hour = txthour.Text;
            string text_min = txtmin.Text;

            //判断输入是否符合时间
            int hour;
            int min;
            // TryParse fails on empty text and on text that is not a number, such as a space or
            // pasted letters, and both ask for a time again.
            if (!Int32.TryParse(text_hour, out hour) || !Int32.TryParse(text_min, out min))
            {

                System.Windows.Forms.MessageBox.Show("请输入时间", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
            }
            else
            {
                // 24-hour range: hour 0 to 23, minute 0 to 59.
                if ((hour < 0 || hour > 23) || min < 0 || min > 59)
                {
                    System.Windows.Forms.MessageBox.Show("输入正确的时间是，24小时制", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else
                {
                    // The note is kept here and shown by AlarmOut when the alarm fires.
                    alarmnote = alarmnotet.Text;
                    SetAlarm();
                }

            }


        }

        private void SetAlarm()
        {
            string text_hour = txthour.Text;
            string text_min = txtmin.Text;

            int hour = Int32.Parse(text_hour);
            int min = Int32.Parse(text_min);

            DateTime now = DateTime.Now;

            // Seconds are zero, so the alarm fires at the start of the chosen minute; a new alarm
            // replaces the old aimtime.
            aimtime = new DateTime(now.Year, now.Month, now.Day, hour, min, 0);

            TimeSpan off = aimtime - now;
            // The alarm is for today only. A time already passed, even by seconds within the
            // current minute, is refused with fail.wav, since the tick test would never meet it.
            // Example: at 14:10, setting 09:00 gives off = -05:10:00.
            if (off >= TimeSpan.Zero)
            {
                Isalarmon = true;
                // The icon shows alarm2.png while armed; AlarmOut puts back alarm1.png.
                alarm.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/WpfClock;Component/Images/alarm2.png"));

                string soundpath = System.Environment.CurrentDirectory + "//sounds//success.wav";
                SoundPlayer soundplayer = new SoundPlayer(soundpath);
                // Play returns at once, so the UI goes on while the sound plays.
                soundplayer.Play();

            }
            else
            {
                string soundpath = System.Environment.CurrentDirectory + "//sounds//fail.wav";
                SoundPlayer soundplayer = new SoundPlayer(soundpath);
                soundplayer.Play();

            }
        }

        /// <summary>
        /// Shows the alarm notice with the saved note, plays the sound three times and disarms.
        /// </summary>
        private void AlarmOut()
        {
            notification("设定的时间到了！", alarmnote);

            ddd();


            alarm.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/WpfClock;Component/Images/alarm1.png"));

            Isalarmon = false;
        }


        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The transparency box can be used only while an alarm window is open;
            // CheckBox_Unchecked disables it again.
            atmcheck.IsEnabled = true;

            System.Windows.Media.Brush backgrdColor_brush = Str2brush(acolor);
            // Each check opens a new window painted with acolor; alarmdialog keeps only the newest
            // one.
            alarmdialog = new AlarmWindow(backgrdColor_brush);
            alarmdialog.Show();
            // Every opened window joins the static list, and CheckBox_Unchecked closes all of
            // them and empties it.
            AlarmWindowList.Add(alarmdialog);

            if (atmcheck.IsChecked == true)
            {
                // If transparency was already chosen, the new window gets it at once; the alpha
                // byte 00 makes this brush fully transparent.
                alarmdialog.atm(Str2brush("#00aabbcc"));
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (AlarmWindow item in AlarmWindowList)
            {
                item.Close();
            }
            AlarmWindowList.Clear();
            atmcheck.IsEnabled = false;
        }

        /// <summary>
        /// Shows a notice with a title and content at the next free slot from GetTopFrom; the
        /// window joins _dialogs before it is shown, so a second call sees its slot taken.
        /// </summary>
        private void notification(string t, string t2)
        {
            // 传入数据
            NotifyData info = new NotifyData();
            info.Title = t;
            info.Content = t2;

            NotificationWindow dialog = new NotificationWindow();

            dialog.Closed += Dialog_Closed;
            dialog.TopFrom = GetTopFrom();

            _dialogs.Add(dialog);

            dialog.DataContext = info;

            dialog.Show();
        }

        /// <summary>
        /// Like notification, but with a title only and no TopFrom set here.
        /// </summary>
        private void notification2(string t)
        {
            // 传入数据
            NotifyData info = new NotifyData();
            info.Title = t;
            
            NotificationWindow dialog = new NotificationWindow();

            dialog.Closed += Dialog_Closed;

            _dialogs.Add(dialog);

            dialog.DataContext = info;

            dialog.Show();
        }

        /// <summary>
        /// Removing the closed window frees its slot for GetTopFrom.
        /// </summary>
        private void Dialog_Closed(object sender, EventArgs e)
        {
            NotificationWindow _dialog = sender as NotificationWindow;
            _dialogs.Remove(_dialog);

        }

        /// <summary>
        /// 获取从屏幕下方垂直的偏移量
        /// </summary>
        private double GetTopFrom()
        {
            // 距离工作区底部10像素的显示位置

            double topFrom = SystemParameters.WorkArea.Bottom - 10;
            bool any = _dialogs.Any(o => o.TopFrom == topFrom);//查询是否已有通知占用该位置
            // Slots climb 110 pixels at a time from 10 above the work area bottom. Example: with a
            // bottom of 1040 the first notice sits at 1030, and with 1030 and 920 taken the next
            // gets 810.
            while (any)
            {
                topFrom = topFrom - 110;//倒数第一格后面的就往上推移，下面那一格再通知显示
                any = _dialogs.Any(o => o.TopFrom == topFrom);
            }
            if (topFrom <= 0)//上面的数值有问题那就直接显示在下面那格，推移有问题
                topFrom = SystemParameters.WorkArea.Bottom - 10;

            return topFrom;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when something has subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The button text is the state: Start records the start time, Stop pauses and notes the
        /// moment, and Resume adds the pause to stoptime. Example: start 10:00:00, stop 10:00:05,
        /// resume 10:00:09 makes stoptime 4 s, so at 10:00:12 the display reads 00:00:08:000.
        /// </summary>
        public void Stopwatchstart(object sender, RoutedEventArgs e)
        {
            prestopwatch.Visibility = Visibility.Collapsed;
            backstopwatch.Visibility = Visibility.Visible;


            // The Tick handler is attached only when the timer is built, so a reused timer never
            // gets it twice.
            if (timer2 == null)
            {
                timer2 = new System.Windows.Threading.DispatcherTimer();
                timer2.Interval = TimeSpan.FromMilliseconds(27);  //这里不能定义成30，，大于30就无法精确到毫秒。需要定义的一点小，我用的是27ms
                timer2.Tick += new EventHandler(TimerEventHandler2);
                this.DataContext = this;
            }
            
            if (startbtn.Content.ToString() == "Start")
            {
                recordtime = DateTime.Now;//记录启动的时间
                timer2.Start();
                // Each branch calls CheckIsNeedApplyOut before changing the button text, so the
                // outside window is compared with the old state.
                CheckIsNeedApplyOut();
                startbtn.Content = "Stop";
            }
            else if (startbtn.Content.ToString() == "Stop")
            {
                timer2.Stop();
                stopt = DateTime.Now;
                CheckIsNeedApplyOut();
                startbtn.Content = "Resume";
            }
            else if (startbtn.Content.ToString() == "Resume")
            {
                timer2.Start();
                resumet = DateTime.Now;
                TimeSpan off = resumet - stopt;

                stoptime = stoptime + off;
                CheckIsNeedApplyOut();
                startbtn.Content = "Stop";
            }
        }

        /// <summary>
        /// When the outside stopwatch window is shown and its own buttons are hidden (outcontrol
        /// unchecked), it gets out_start with the current time, but only if its button text matches
        /// the main button's text before the change, which keeps the two in step. stopdialog must
        /// already have been opened by StopCheckBox_Checked.
        /// </summary>
        private void CheckIsNeedApplyOut()
        {
            if (outshow.IsChecked == true)
            {
                if (outcontrol.IsChecked == false)
                {
                    if (stopdialog.out_startbtn.Content.ToString() == startbtn.Content.ToString())
                    {
                        stopdialog.out_start(DateTime.Now);
                    }
                }
            }
        }

        //stopwatch
        private void TimerEventHandler2(Object sender, EventArgs args)
        {
            DateTime now = DateTime.Now;
            // Elapsed time less all paused time, shown to the millisecond.
            TimeSpan off = now - recordtime - stoptime;
            Stopwatch = off.ToString(@"hh\:mm\:ss\:fff");
        }


        /// <summary>
        /// Resets only from the paused state; while running or before a start, the main stopwatch
        /// is left alone. The dropped timer is rebuilt on the next Start, which also records a new
        /// start time.
        /// </summary>
        public void Stopwatchreset(object sender, RoutedEventArgs e)
        {
            if (startbtn.Content.ToString() == "Resume")
            {
                prestopwatch.Visibility = Visibility.Visible;
                backstopwatch.Visibility = Visibility.Collapsed;

                startbtn.Content = "Start";
                timer2 = null;
                stoptime = TimeSpan.Zero;
            }
            //如果打开，也回到开始的时候
            if (outshow.IsChecked == true)
            {
                if (outcontrol.IsChecked == false)
                {
                    if (stopdialog.out_startbtn.Content.ToString() == "Resume" && outshow.IsChecked == true)
                    {
                        // The outside window is reset only if it is paused too and follows the
                        // main controls.
                        stopdialog.out_restart();
                    }

                }
            }

        }

        /// <summary>
        /// Opens a new outside stopwatch window in scolor and enables its transparency and
        /// own-controls boxes; stopdialog points at the newest one.
        /// </summary>
        private void StopCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            stmcheck.IsEnabled = true;
            System.Windows.Media.Brush backgrdColor_brush = Str2brush(scolor);
            stopdialog = new StopWatchWindow(backgrdColor_brush);
            stopdialog.Show();
            StopWindowList.Add(stopdialog);
            outcontrol.IsEnabled = true;

            if (stmcheck.IsChecked == true)
            {
                stopdialog.stm(Str2brush("#00aabbcc"));
            }
        }

        private void StopCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (StopWatchWindow item in StopWindowList)
            {
                item.Close();
            }
            StopWindowList.Clear();

            // The own-controls box is cleared and disabled along with the windows.
            outcontrol.IsChecked = false;
            outcontrol.IsEnabled = false;
            stmcheck.IsEnabled = false;
        }

        private void Stop_OutControl_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hides the outside window's buttons, so it is driven from the main window through
            // CheckIsNeedApplyOut.
            stopdialog.out_startbtn.Visibility = Visibility.Collapsed;
            stopdialog.out_resetbtn.Visibility = Visibility.Collapsed;
        }

        private void Stop_OutControl_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            stopdialog.out_startbtn.Visibility = Visibility.Visible;
            stopdialog.out_resetbtn.Visibility = Visibility.Visible;
        }




        private void Countdownstart(object sender, RoutedEventArgs e)
        {


            string text_hour = count1.Text;
            string text_min = count2.Text;
            string text_sec = count3.Text;

            //判断输入是否符合时间
            int hour;
            int min;
            int sec;
            // A failed parse leaves 0, and only the Start branch checks the input: an empty box,
            // an all-zero time or an hour or minute out of range shows a prompt and starts
            // nothing. Seconds are not range-checked; the TimeSpan constructor carries them over,
            // so 0, 0, 90 counts 1 min 30 s.
            Int32.TryParse(text_hour, out hour);
            Int32.TryParse(text_min, out min);
            Int32.TryParse(text_sec, out sec);

            if (timer3 == null)
            {
                timer3 = new System.Windows.Threading.DispatcherTimer();
                timer3.Interval = TimeSpan.FromMilliseconds(27);//这里不能定义成30，，大于30就无法精确到毫秒。需要定义的一点小，我用的是27ms
                timer3.Tick += new EventHandler(TimerEventHandler3);
                this.DataContext = this;

            }


            if (startbtn2.Content.ToString() == "Start")
            {

                //判断输入是否符合时间
                if (text_hour == "" || text_min == "" || text_sec == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入时间", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else if (hour == 0 && min == 0 && sec == 0)
                {
                    System.Windows.Forms.MessageBox.Show("请输入时间", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else if ((hour < 0 || hour > 23) || min < 0 || min > 59)
                {
                    System.Windows.Forms.MessageBox.Show("输入正确的时间是，24小时制", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                }
                else
                {

                    recordtime2 = DateTime.Now;//记录启动的时间
                    countall = new TimeSpan(0, hour, min, sec, 0);
                    timer3.Start();

                    // The box texts are passed so the outside window can start from the same
                    // values.
                    CheckIsNeedApplyOut2(text_hour, text_min, text_sec);
                    startbtn2.Content = "Stop";

                    precountdown.Visibility = Visibility.Collapsed;
                    backcountdown.Visibility = Visibility.Visible;

                }


            }
            else if (startbtn2.Content.ToString() == "Stop")
            {
                // Stop and Resume work as in Stopwatchstart, using stopt2, resumet2 and stoptime2.
                timer3.Stop();
                stopt2 = DateTime.Now;

                CheckIsNeedApplyOut2(text_hour, text_min, text_sec);
                startbtn2.Content = "Resume";
            }
            else if (startbtn2.Content.ToString() == "Resume")
            {
                timer3.Start();
                resumet2 = DateTime.Now;
                TimeSpan off = resumet2 - stopt2;

                stoptime2 = stoptime2 + off;

                CheckIsNeedApplyOut2(text_hour, text_min, text_sec);

                startbtn2.Content = "Stop";
            }

        }

        /// <summary>
        /// Same rule as CheckIsNeedApplyOut, for the countdown window, which also gets the three
        /// box texts; countdowndialog is read only when both boxes allow it.
        /// </summary>
        private void CheckIsNeedApplyOut2(string th, string tm, string ts)
        {
            if (outcontrol2.IsChecked == false)
            {
                if (outshow2.IsChecked == true)
                {
                    if (countdowndialog.out_startbtn.Content.ToString() == startbtn2.Content.ToString())
                    {
                        countdowndialog.out_start2(DateTime.Now, th, tm, ts);
                    }
                }
            }
        }


        //countdown
        private void TimerEventHandler3(Object sender, EventArgs args)
        {
            DateTime now = DateTime.Now;
            // Remaining time is the length minus the time since start, less paused time. Example:
            // 10 s started at 12:00:00 and paused 2 s leaves 0.015 s at 12:00:11.985.
            TimeSpan off = countall - (now - recordtime2 - stoptime2);
            COUNT = off.ToString(@"hh\:mm\:ss\:fff");

            // Any value under 20 ms ends it, negative ones included, so a late tick still stops
            // the countdown.
            if (off.TotalMilliseconds < 20)//结束
            {
                timer3.Stop();
                // countrestart sets timer3 to null after the Stop, so the next Start builds a new
                // timer.
                countrestart();
                ddd();
            }
        }

        private void ddd()
        {
            string soundpath = System.Environment.CurrentDirectory + "//sounds//ddd.wav";
            SoundPlayer player = new SoundPlayer(soundpath);
            // Each Play would cut off the one before, so the three plays run one after another
            // away from the UI thread.
            ThreadPool.QueueUserWorkItem(delegate
            {
                player.PlaySync();
                player.PlaySync();
                player.PlaySync();
            });
        }
        /// <summary>
        /// Returns the countdown panel to its entry state; the next Start rebuilds timer3, and
        /// stoptime2 starts again from zero.
        /// </summary>
        private void countrestart()
        {
            precountdown.Visibility = Visibility.Visible;
            backcountdown.Visibility = Visibility.Collapsed;

            startbtn2.Content = "Start";
            timer3 = null;
            stoptime2 = TimeSpan.Zero;
        }






        /// <summary>
        /// Like Stopwatchreset, this acts on the main countdown only when it is paused.
        /// </summary>
        private void Countdownreset(object sender, RoutedEventArgs e)
        {
            if (startbtn2.Content.ToString() == "Resume")
            {
                precountdown.Visibility = Visibility.Visible;
                backcountdown.Visibility = Visibility.Collapsed;

                startbtn2.Content = "Start";
                timer3 = null;
                stoptime2 = TimeSpan.Zero;
            }
            //如果打开，也回到开始的时候
            if (outshow2.IsChecked == true)
            {
                if (outcontrol2.IsChecked == false)
                {
                    if (countdowndialog.out_startbtn.Content.ToString() == "Resume" && outshow2.IsChecked == true)
                    {
                        countdowndialog.out_restart();
                    }

                }
            }
        }



        /// <summary>
        /// Opens a new outside countdown window in ccolor; countdowndialog points at the newest
        /// one, which the other handlers call.
        /// </summary>
        private void Out_Count_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ctmcheck.IsEnabled = true;
            System.Windows.Media.Brush backgrdColor_brush = Str2brush(ccolor);
            countdowndialog = new CountdownWindow(backgrdColor_brush);
            countdowndialog.Show();
            CountdownWindowList.Add(countdowndialog);
            outcontrol2.IsEnabled = true;

            if (ctmcheck.IsChecked == true)
            {
                countdowndialog.ctm(Str2brush("#00aabbcc"));
            }
        }

        private void Out_Count_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (CountdownWindow item in CountdownWindowList)
            {
                item.Close();
            }
            CountdownWindowList.Clear();

            outcontrol2.IsChecked = false;
            outcontrol2.IsEnabled = false;
            ctmcheck.IsEnabled = false;
        }

        /// <summary>
        /// Hides the outside window's buttons and time boxes, so it follows the main countdown.
        /// </summary>
        private void Countdown_OutControl_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            countdowndialog.out_startbtn.Visibility = Visibility.Collapsed;
            countdowndialog.out_resetbtn.Visibility = Visibility.Collapsed;
            countdowndialog.t1.Visibility = Visibility.Collapsed;
            countdowndialog.t2.Visibility = Visibility.Collapsed;
            countdowndialog.t3.Visibility = Visibility.Collapsed;
            countdowndialog.count1.Visibility = Visibility.Collapsed;
            countdowndialog.count2.Visibility = Visibility.Collapsed;
            countdowndialog.count3.Visibility = Visibility.Collapsed;
        }

        private void Countdown_OutControl_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            countdowndialog.out_startbtn.Visibility = Visibility.Visible;
            countdowndialog.out_resetbtn.Visibility = Visibility.Visible;
            countdowndialog.t1.Visibility = Visibility.Visible;
            countdowndialog.t2.Visibility = Visibility.Visible;
            countdowndialog.t3.Visibility = Visibility.Visible;
            countdowndialog.count1.Visibility = Visibility.Visible;
            countdowndialog.count2.Visibility = Visibility.Visible;
            countdowndialog.count3.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// 限定TextBox输入内容为数字
        /// </summary>

        private void Tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit matches, and marking the event handled drops the typed text, so
            // letters and signs are refused while digits pass.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }



        /// <summary>
        /// 禁止粘贴
        /// </summary>
        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((((e.KeyStates == (Keyboard.GetKeyStates(Key.LeftCtrl))) || (e.KeyStates == Keyboard.GetKeyStates(Key.RightCtrl)))) && (e.KeyStates == Keyboard.GetKeyStates(Key.V)))
                e.Handled = true;
            else
                e.Handled = false;
        }



        /// <summary>
        /// These six handlers add or remove transparency on the newest outside window of each kind,
        /// so that window must be open.
        /// </summary>
        private void atm(object sender, RoutedEventArgs e)
        {
            alarmdialog.atm(Str2brush("#00aabbcc"));
        }

        private void unatm(object sender, RoutedEventArgs e)
        {
            alarmdialog.unatm();
        }

        private void ctm(object sender, RoutedEventArgs e)
        {
            countdowndialog.ctm(Str2brush("#00aabbcc"));
        }

        private void unctm(object sender, RoutedEventArgs e)
        {
            countdowndialog.unctm();
        }

        private void stm(object sender, RoutedEventArgs e)
        {
            stopdialog.stm(Str2brush("#00aabbcc"));
        }

        private void unstm(object sender, RoutedEventArgs e)
        {
            stopdialog.unstm();
        }

        private void shutdowm_Checked(object sender, RoutedEventArgs e)
        {
            string text_hour = count1.Text;
            string text_min = count2.Text;
            string text_sec = count3.Text;
            int hour;
            int min;
            int sec;
            Int32.TryParse(text_hour, out hour);
            Int32.TryParse(text_min, out min);
            Int32.TryParse(text_sec, out sec);
            if (text_hour == "")
                hour = 0;
            if (text_min == "")
                min = 0;
            if (text_sec == "")
                sec = 0;

            // Total delay in seconds. Example: 0, 1, 30 gives 90 and runs shutdown.exe -s -t 90
            // -f, a forced shutdown after 90 s; a total of 0 schedules nothing, and an empty box
            // counts as 0.
            int time = hour * 3600 + min * 60 + sec;
            if (time != 0)
                Process.Start("shutdown.exe", "-s -t " + time + " -f");
        }

        private void shutdown_UnChecked(object sender, RoutedEventArgs e)
        {
            // -a cancels a shutdown scheduled earlier with -s -t.
            Process.Start("shutdown.exe", "-a");
        }


        /// <summary>
        /// BrushConverter reads strings such as #AARRGGBB or color names; a string it cannot read
        /// throws, so the ini values must be valid colors.
        /// </summary>
        public System.Windows.Media.Brush Str2brush(string s)
        {
            BrushConverter bc = new BrushConverter();
            return (System.Windows.Media.Brush)bc.ConvertFromString(s);
        }


    }

}
