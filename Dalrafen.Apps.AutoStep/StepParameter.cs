using System.Collections.Generic;
using BradaTia.Profile;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.AutoStep
{
    /// <summary>
    /// The step-run settings, shared by the run screen and its setup dialog and kept in
    /// Profile\AutoStep.config, one section per slot (StepParameter ... StepParameter4). The points
    /// are in PressureUnit and PressureType, which are saved with them; the custom points are saved
    /// as the comma text ListPointText.
    /// </summary>
    public class StepParameter : iProfile
    {
        private static StepParameter entity = null;
        private List<float> listPointValue = new List<float>();
        private PressureUnit pressureUnit = PressureUnits.kPa;

        public StepParameter()
            : base(string.Format("{0}\\Profile\\AutoStep.config", ApplicationEx.StartupPath))
        {
        }

        public static StepParameter Entity
        {
            get
            {
                if (entity == null)
                    entity = new StepParameter();
                return entity;
            }
        }

        /// <summary>
        /// Raised with each new (or reassigned) custom point list.
        /// </summary>
        public event OnSetPointDisplayEventHander OnSetPointDisplay;

        /// <summary>
        /// The slot whose section is loaded and saved.
        /// </summary>
        public stepParameter_backUp StepParameterBackUp = stepParameter_backUp.StepParameter;

        /// <summary>
        /// Index of the custom point selected in the setup, -1 for none.
        /// </summary>
        public int select_Point = -1;

        public List<float> ListPointValue
        {
            get { return listPointValue; }
            set
            {
                listPointValue = value;
                if (value != null && OnSetPointDisplay != null)
                    OnSetPointDisplay(this);
            }
        }

        public PressureUnit PressureUnit
        {
            get { return pressureUnit; }
            set { pressureUnit = value; }
        }

        [iProfileBinding]
        public int PressureGuid
        {
            get { return pressureUnit.Guid; }
            set { pressureUnit = PressureUnits.GetUnitByGuid(value); }
        }

        [iProfileBinding]
        public PressureType PressureType { get; set; } = PressureType.Gauge;

        [iProfileBinding]
        public string ListPointText { get; set; } = "";

        [iProfileBinding]
        public runMode RunMode { get; set; } = runMode.A;

        [iProfileBinding]
        public stepMode StepMode { get; set; } = stepMode.point;

        [iProfileBinding]
        public travelMode TravelMode { get; set; } = travelMode.oneway;

        [iProfileBinding]
        public float StartPoint { get; set; } = 0f;

        [iProfileBinding]
        public float EndPoint { get; set; } = 10f;

        /// <summary>
        /// The pressure between two points, worked out from StepRate in StepMode.
        /// </summary>
        [iProfileBinding]
        public float StepSize { get; set; } = 2.5f;

        /// <summary>
        /// The step as entered: a percent, a point count or a pressure.
        /// </summary>
        [iProfileBinding]
        public float StepRate { get; set; } = 5f;

        [iProfileBinding]
        public int StepNum { get; set; } = 5;

        /// <summary>
        /// Seconds each point is held once stable; MaxStepTime for the last (or top) point.
        /// </summary>
        [iProfileBinding]
        public float StepTime { get; set; } = 1f;

        [iProfileBinding]
        public float MaxStepTime { get; set; } = 1f;

        [iProfileBinding]
        public int Repeats { get; set; } = 1;

        [iProfileBinding]
        public bool RepeatInfinite { get; set; } = false;

        /// <summary>
        /// The last step entered in each step mode.
        /// </summary>
        [iProfileBinding]
        public float RecordScale { get; set; } = 25f;

        [iProfileBinding]
        public int RecordNum { get; set; } = 5;

        [iProfileBinding]
        public float RecordEngineerU { get; set; } = 2.5f;
    }
}
