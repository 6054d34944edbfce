namespace Dalrafen.Libs
{
    /// <summary>
    /// 陔崝薯揭燴脤純
    /// </summary>
    /// <param name="locked"></param>
    public delegate void OnScreenLockChangedEventHandler(bool locked);

    /// <summary>
    /// 陔崝極
    /// </summary>
    public class ScreenLocker
    {
        /// <summary>
        /// 陔崝薯揭燴脤純
        /// </summary>
        public event OnScreenLockChangedEventHandler OnScreenLockChanged;

        /// <summary>
        /// 陔崝
        /// </summary>
        public bool Lcoked
        {
            get { return lcoked; }
            set {
                // Raised only on a real change and before the field is updated, so a handler
                // reading Lcoked still sees the previous state.
                if (value != lcoked && OnScreenLockChanged != null) OnScreenLockChanged(value);
                lcoked = value;
            }
        }

        /// <summary>
        /// 陔崝極
        /// </summary>
        public static ScreenLocker Entity
        {
            get
            {
                // Created on first access and reused afterwards; a new instance starts unlocked.
                if (entity == null) entity = new ScreenLocker();
                return entity;
            }
        }

        /// <summary>
        /// 陔崝
        /// </summary>
        private bool lcoked = false;

        /// <summary>
        /// 盯欴陔崝極
        /// </summary>
        private ScreenLocker() { }

        private static ScreenLocker entity=null;
    }
}
