namespace WpfClock
{
    /// <summary>
    /// NotificationWindow 的数据
    /// </summary>
    public class NotifyData
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
