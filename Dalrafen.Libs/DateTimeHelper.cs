/*
 * Exposes the current date and time as formatted strings for data binding, and raises
 * PropertyChanged so bound views read them again. One instance is created eagerly in the static
 * field and returned by Instance. Its constructor starts a timer that fires after 1 s and then
 * every 60 s. Each tick assigns Date and Time, whose setters ignore the value and only raise
 * change notifications. SetLocalTime changes the system clock through Core.SetLocalTime. On
 * success it raises the same notifications and then OnSystemDateTimeChanged with the new and the
 * previous time.
 */
using System;
using System.ComponentModel;
using System.Threading;
using BradaTia.OS;

namespace Dalrafen.Libs
{
    public delegate void OnSystemDateTimeChanged(object sender, DateTime value, DateTime CurValue);

    /// <summary>
    /// 府彀奪梓腔DateTime拸湮
    /// </summary>
    public class DateTimeHelper : INotifyPropertyChanged
    {
        /// <summary>
        /// 謗窒珆尨璸瓚
        /// </summary>
        private Timer timer;

        /// <summary>
        /// INotifyPropertyChanged 賸慰煦寧閥,殖映眕尨呾奀潔粽ぎ謗窒
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string DateFormat
        {
            get { return _DateFormat; }
            set
            {
                _DateFormat = value;
                // The Date getter formats with this string, so a format change must notify "Date"
                // for bound views to show it.
                OnPropertyChanged("Date");
            }
        }

        private string _DateFormat = "yyyy/MM/dd";

        /// <summary>
        /// 楷傖極
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// 盯欴DateTimeHelper
        /// </summary>
        private DateTimeHelper()
        {
            // The first tick comes after 1000 ms and the rest every 60000 ms, so the "HH:mm" text
            // can trail a minute change by up to 60 s.
            timer = new Timer(SystemTimerCallback, null, 1000, 60000);
        }

        /// <summary>
        /// 迵盯欴DateTimeHelper腔銒翹
        /// </summary>
        public static DateTimeHelper Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// 妏蚚殿珨﹛
        /// </summary>
        public string Date
        {
            get {
                // The value is read from DateTime.Now on every get and never cached; views see a
                // new value only after a notification.
                return DateTime.Now.Date.ToString(this.DateFormat);
            }

            set { OnPropertyChanged("Date"); }
        }

        /// <summary>
        /// 妏蚚奀潔
        /// </summary>
        public string Time
        {
            get
            {
                return DateTime.Now.ToString("HH:mm");
            }
            set
            {
                OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// 謗極奀潔
        /// </summary>
        public bool SetLocalTime(DateTime value)
        {
            SYSTEMTIME date = new SYSTEMTIME(value);
            // Captured before the clock changes, so the event can report the time that was
            // replaced.
            DateTime temp = DateTime.Now;
            if (Core.SetLocalTime(date))
            {
                // Any assigned value is discarded; these assignments only raise PropertyChanged
                // for Date and Time.
                this.Date = string.Empty;
                this.Time = string.Empty;
                if (OnSystemDateTimeChanged != null)
                {
                    OnSystemDateTimeChanged(_instance, value, temp);
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 巡ヶ妀珂
        /// </summary>
        private void SystemTimerCallback(object state)
        {
            // Timer callbacks run on thread-pool threads; the lock keeps overlapping ticks from
            // raising notifications at the same time.
            lock (locker)
            {
                this.Date = string.Empty;
                this.Time = string.Empty;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 奪梓怀俴奀潔揭燴脤純
        /// </summary>
        public event OnSystemDateTimeChanged OnSystemDateTimeChanged;

        /// <summary>
        /// 璸腔暮絞龰
        /// </summary>
        private static DateTimeHelper _instance = new DateTimeHelper();
    }
}
