/*
 * Decodes a tuning status block into a setpoint, two valve values and a step counter, then maps
 * the step to a tuning progress state. TuneForV03 reads the same layout but uses a wider
 * in-progress range.
 */
namespace BradaTia.Instrument.Controllers
{
    using System;

    #region Tune (class) -----
    
    public class Tune
    {
        private float setpoint = 0;
        private float supplyValve = 0;
        private float vSupplyValve = 0;
        private byte step = 0;

        #region Public Properties -----

        public float Setpoint
        {
            get
            {
                return this.setpoint;
            }
        }

        public float SupplyValve
        {
            get
            {
                return this.supplyValve;
            }
        }

        public float VSupplyValve
        {
            get
            {
                return this.vSupplyValve;
            }
        }

        public byte Step
        {
            get
            {
                return this.step;
            }
        }
        #endregion

        #region Public Methods -----

        public Tune()
        {
        }

        /// <summary>
        /// The block must hold at least 13 bytes: floats at offsets 0, 4 and 8, and the step byte
        /// at offset 12.
        /// </summary>
        public Tune(byte[] block)
        {
            setpoint = BradaTia.DataConverter.ToSingle(block, 0);
            supplyValve = BradaTia.DataConverter.ToSingle(block, 4);
            vSupplyValve = BradaTia.DataConverter.ToSingle(block, 8);
            step = block[12];
        }

        public virtual TuningProgress Progress
        {
            get
            {
                // Step is a byte, so the lower check always holds. Steps 0–19 are in progress, 20
                // and 255 mean completed, and 21–254 mean an exception.
                if (Step >= 0 && Step <= 19)
                {
                    return TuningProgress.InProgress;
                }
                else if (Step == 255 || Step == 20)
                {
                    return TuningProgress.Completed;
                }
                else
                {
                    return TuningProgress.Exception;
                }
            }
        }
        #endregion
    }

    #endregion

    #region TuneForV03
    public class TuneForV03 : Tune
    {
        public TuneForV03()
            : base()
        {
        }

        public TuneForV03(byte[] block)
            : base(block)
        {
        }

        public override TuningProgress Progress
        {
            get
            {
                // For V03, steps 0–100 are in progress, only 255 means completed, and 101–254 mean
                // an exception. Step 20 therefore still counts as in progress here.
                if (Step >= 0 && Step <= 100)
                {
                    return TuningProgress.InProgress;
                }
                else if (Step == 255)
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
    #endregion

}
