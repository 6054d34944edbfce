/*
 * Runs a fan in a fixed on/off cycle on one background thread, reached through the lazily created
 * Entity singleton. Start creates the thread only when none is held. Ongoing then sets the fan
 * speed on Multimeter.Entity to 80 and then to 0, ten seconds each, in an endless loop. Stop
 * aborts and joins the thread and clears the reference so that a later Start can begin a new
 * cycle.
 */
using System.Threading;
using BradaTia.Instrument.Multimeters;


namespace Dalrafen.Libs
{
    /// <summary>
    /// 淏扞蜆
    /// </summary>
    public class CpuFan
    {
        /// <summary>
        /// 蜆陲
        /// </summary>
        public byte Speed
        {
            get { return speed; }
            set { speed=value; }
        }

        /// <summary>
        /// 蜆陲
        /// </summary>
        private byte speed=0;

        /// <summary>
        /// Null while no cycle runs; Start checks it to avoid a second thread, and Stop resets it.
        /// </summary>
        private Thread fanThread = null;

        /// <summary>
        /// 盯欴淏扞蜆
        /// </summary>
        private CpuFan()
        {
        }

        /// <summary>
        /// 淏扞蜆
        /// </summary>
        public static CpuFan Entity
        {
            get {
                if (entity == null) entity = new CpuFan();
                return entity;
            }
        }

        /// <summary>
        /// 辛滬
        /// </summary>
        public void Start()
        {
            if (fanThread == null)
            {
                fanThread = new Thread(Ongoing);
                // As a background thread, the endless loop does not keep the process alive at
                // exit.
                fanThread.IsBackground = true;
                fanThread.Start();
            }
        }

        /// <summary>
        /// 醴岆
        /// </summary>
        public void Stop()
        {
            try
            {
                if (fanThread != null)
                {
                    // Abort breaks the endless loop and Join waits for the thread to end; any
                    // exception is swallowed, and the finally block still clears the field.
                    fanThread.Abort();
                    fanThread.Join();
                } 
            }
            catch { }
            finally { fanThread = null; }
        }

        private void Ongoing()
        {
            while (true)
            {
                Multimeter.Entity.SetFanSpeed(80);
                // Each phase is 10 * 1000 ms = 10 s, so one full on/off period takes 20 s.
                Thread.Sleep(10 * 1000);
                Multimeter.Entity.SetFanSpeed(0);
                Thread.Sleep(10 * 1000);
            }
        }

        private static CpuFan entity=null;
    }
}
