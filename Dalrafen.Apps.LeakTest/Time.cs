/*
 * Keeps a time as separate hour, minute and second fields, rebuilding the total in seconds on each
 * read and splitting a total back into the three parts on each write.
 */
namespace Dalrafen.Apps.LeakTest
{
	public class Time 
	{
        private int hour;
        private int minute;
        private int second;
        private int totalSecond;
        
        public Time()
        {
            hour = 0;
            minute = 0;
            second = 0;
            totalSecond = 0;
        }

        public int Hour
        {
            get
            {
                return hour;
            }
            set
            {
                // Negative values are dropped silently and the old value stays; there is no upper
                // bound, so a minute of 75 is kept and still counts in TotalSecond.
                if (value >= 0)
                {
                    hour = value;
                }
            }
        }

        public int Minute
        {
            get
            {
                return minute;
            }
            set
            {
                if (value >= 0)
                {
                    minute = value;
                }
            }
        }

        public int Second
        {
            get
            {
                return second;
            }
            set
            {
                if (value >= 0)
                {
                    second = value;
                }
            }
        }

        public int TotalSecond
        {
            get
            {
                // The field is refreshed here because the Hour, Minute and Second setters leave it
                // stale.
                totalSecond = (hour * 3600 + minute * 60 + second);
                return totalSecond;
            }
            set
            {
                if (value >= 0)
                {
                    totalSecond = value;
                    // For example, 3725 gives hour 1, minute (3725 - 3600) / 60 = 2 and second
                    // 3725 - 3600 - 120 = 5.
                    hour = totalSecond / 3600;
                    minute = (totalSecond - hour * 3600) / 60;
                    second = totalSecond - hour * 3600 - minute * 60;
                }
            }
        }

        public string Text
        {
            get
            {
                // There is no zero padding, so the example above reads "1:2:5".
                return string.Format("{0}:{1}:{2}", hour, minute, second);
            }
        }
	}
}
