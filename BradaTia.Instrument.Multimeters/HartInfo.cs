/*
 * Keeps one shared HartInfo that reads four channels of loop current from Multimeter.Entity and
 * returns, per channel, either that current or a value read from a HART device polled on the
 * channel. The constructor gets a Hart instance over CPPIDataLink and initializes it. GetValues
 * fills exactly four slots of the caller's array, so that array needs at least four elements. It
 * keeps one polled device per channel in hartUniversalDevice and releases it once the channel's
 * current drops to 3.0 or below.
 */
using BradaTia.FieldBus.HART;
using BradaTia.FieldBus.HART.Device;
using BradaTia.FieldBus.HART.DataLink;

namespace BradaTia.Instrument.Multimeters
{
    public class HartInfo
    {
        /// <summary>
        /// Built once when the class is first used; Entity always returns this same instance.
        /// </summary>
        private static HartInfo entity = new HartInfo();


        private Hart hart;
        private HartProcessType processType;

        private HartUniversalDevice[] hartUniversalDevice = new HartUniversalDevice[4];
        private float[] loopCurrent = new float[4];

        /// <summary>
        /// Hart 생성자.
        /// </summary>
        public HartInfo()
        {
            this.hart = Hart.GetInstance<CPPIDataLink>(null);

            if (this.hart != null)
            {
                this.hart.Initialize();
            }
        }

        /// <summary>
        /// OnHartProcessTypeChangedEventHander를 이벤트핸들러로 설정 합니다.
        /// </summary>
        public event OnHartProcessTypeChangedEventHandler OnHartProcessTypeChanged;

        /// <summary>
        /// HartInfo 단일객체를 반환 합니다.
        /// </summary>
        public static HartInfo Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// 표시할 데이터 종류를 설정합니다.
        /// </summary>
        public HartProcessType ProcessType
        {
            get { return processType; }
            set
            {
                // Assigning the current value again raises no event.
                if (processType != value)
                {
                    processType = value;

                    if (OnHartProcessTypeChanged != null)
                    {
                        OnHartProcessTypeChanged(value);
                    }
                }
            }
        }

        /// <summary>
        /// 표시할 데이터 Unit를 설정합니다.
        /// </summary>
        public string ProcessUnit
        {
            get
            {
                // Every process type other than PercentOfRange reports "mA".
                if (processType == HartProcessType.PercentOfRange)
                    return "%";
                else
                    return "mA";
            }
        }

        public void GetValues(float[] value)
        {
            float[] measCurrent = new float[4];

            // On a failed read loopCurrent keeps the previous readings, so the polling decisions
            // below use the last good currents.
            if (Multimeter.Entity.GetMeasuringValue4Ch(out measCurrent))
            {
                loopCurrent = measCurrent;
            }

            if (processType == HartProcessType.LoopCurrent)
            {
                for (int i = 0; i < 4; i++)
                {
                    value[i] = measCurrent[i];
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    // A channel stays NaN when it has no device or when reading the device throws
                    // HartException.
                    value[i] = float.NaN;

                    // For example, a channel at 12.0 with no device starts polling for channel
                    // index i with 0. At 2.0 its device is dropped. An existing device is reused
                    // rather than restarted.
                    if ((null == hartUniversalDevice[i]) && (loopCurrent[i] > 3.0))
                    {
                        hartUniversalDevice[i] = hart.StartPolling((ushort)i, 0);
                    }
                    else if (loopCurrent[i] <= 3.0)
                    {
                        hartUniversalDevice[i] = null;
                    }

                    if (null != hartUniversalDevice[i])
                    {
                        try
                        {
                            if (processType == HartProcessType.PV)
                            {
                                value[i] = hartUniversalDevice[i].PV;
                            }
                            else if (processType == HartProcessType.PVAO)
                            {
                                value[i] = hartUniversalDevice[i].Current;
                            }
                            else if (processType == HartProcessType.PercentOfRange)
                            {
                                value[i] = hartUniversalDevice[i].PercentOfRange;
                            }
                        }
                        catch (HartException)
                        {
                        }
                    }
                }
            }
        }
    }
}
