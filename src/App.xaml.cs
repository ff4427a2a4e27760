using System.Windows;
using Application = System.Windows.Application;

namespace WpfClock
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
