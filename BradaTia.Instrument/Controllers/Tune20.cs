/*
 * Decodes a tuning status block into setpoint, actual pressure, valve opening and step, and maps
 * the step byte to a TuningProgress state.
 */
using System;

namespace BradaTia.Instrument.Controllers
{
    public class Tune20
    {
        private float _Setpoint = 0;
        public float Setpoint { get { return _Setpoint; } private set { _Setpoint = value; } }

        private float _ActualPressure = 0;
        public float ActualPressure { get { return _ActualPressure; } private set { _ActualPressure = value; } }

        private float _ValveOpeningDegree = 0;
        public float ValveOpeningDegree { get { return _ValveOpeningDegree; } private set { _ValveOpeningDegree = value; } }

        private byte _Step = 0;
        public byte Step { get { return _Step; } private set { _Step = value; } }


        public Tune20()
        {
        }

        /// <summary>
        /// Needs at least 13 bytes: floats are read through DataConverter at offsets 0, 4 and 8,
        /// and the step is the byte at offset 12, so a shorter block makes block[12] throw.
        /// </summary>
        public Tune20(byte[] block)
        {
            this.Setpoint = DataConverter.ToSingle(block, 0);
            this.ActualPressure = DataConverter.ToSingle(block, 4);
            this.ValveOpeningDegree = DataConverter.ToSingle(block, 8);
            this.Step = block[12];
        }

        public TuningProgress Progress
        {
            get
            {
                // Steps 0x00 through 0x13 count as in progress, 0xFF as completed and anything
                // else as an exception; for example, 0x14 gives an exception. An instance made
                // with the empty constructor has step 0, so it reports in progress.
                if (Step >= 0x00 && Step <=0x13)
                {
                    return TuningProgress.InProgress;
                }
                else if (Step == 0xff)
                {
                    return TuningProgress.Completed;
                }
                else
                {
                    return TuningProgress.Exception;
                }
            }
        }
    }
}
