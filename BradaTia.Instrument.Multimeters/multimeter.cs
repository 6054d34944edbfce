/*
 * Describes a multimeter's calibration records and measuring ranges. MECalData holds one
 * calibration item and converts it to and from a byte datagram: Datagram writes the bytes and
 * Parse rebuilds a record from them. MeasuringMission fills in the range, alarm limits, display
 * precision and default calibration points for the chosen MeasuringMode. For HART it reads
 * HartInfo.Entity.ProcessType at the moment it is built. The delegates give the signatures of the
 * multimeter's change and overrange events.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BradaTia.Instrument.Multimeters
{
    #region 事件委托声明
    public delegate void OnMeasurementChangedEventHandler(Multimeter sender, MeasuringMission value);
    public delegate void OnMeasureValueOverrangedEventHandler(Multimeter sender, bool IsOverrange);
    public delegate void On4ChMeasuringValueChangedEventHandler(Multimeter sender, float[] value);
    public delegate void OnMeasuringValueChangedEventHandler(Multimeter sender, float value);
    public delegate void OnHartProcessTypeChangedEventHandler(HartProcessType value);
	#endregion

    #region 校准数据类
    /// <summary>
    /// One calibration item: its nominal calibration points, the matching actual readings, a unit,
    /// a type byte and a date.
    /// </summary>
    public class MECalData
	{
		private ushort _calItemID = 0;
		public ushort CalItemID
		{
			get { return _calItemID; }
			set { _calItemID=value;}
		}

		byte type = (byte)'F';
		public byte Type
		{
			get { return type; }
			set { type=value;}
		}

		private ushort _unitID = 0;
		public ushort UnitID
		{
			get { return _unitID; }
			set { _unitID=value;}
		}

		/// <summary>
		/// Comes from the length of CalPoints and is cast to byte, so a count above 255 wraps
		/// around. For example, 256 points gives 0.
		/// </summary>
		public byte CalPointCount{get{return (byte)CalPoints.Length;}}

		private float[] _calPoints=new float[0];
		public float[] CalPoints
		{
			get { return _calPoints; }
			set
			{
				// A null value is ignored and the previous array stays. Otherwise a copy is
				// stored, so later changes to the caller's array do not affect this record.
				if (value!=null)
				{
					_calPoints = new float[value.Length];
					Array.Copy(value, _calPoints, value.Length); 
				}
			}
		}
	
		private float[] _actuals=new float[0];
		public float[] Actuals
		{
			get { return _actuals; }
			set
			{
				if (value != null)
				{
					_actuals = new float[value.Length];
					Array.Copy(value, _actuals, value.Length); 
				}
			}
		}

		private DateTime _date=new DateTime();
		public DateTime Date
		{
			get { return _date; }
			set { _date=value;}
		}

		public MECalData(){}
		public MECalData(ushort calItemId,ushort calItemUnitId,float[] calPoints,float[] actuals,DateTime date)
		{
			_calItemID = calItemId;
			_unitID = calItemUnitId;
			CalPoints = calPoints;
			Actuals = actuals;
			_date = date;
		}

		/// <summary>
		/// Byte layout: the item ID as two bytes with the high byte first, then the type, then the
		/// unit ID high byte first, then the point count. After that come all calibration points,
		/// then all actual values, then the year (two bytes, high byte first), the month and the
		/// day.
		/// </summary>
		public byte[] Datagram
		{
			get
			{
				List<byte> datagram = new List<byte>();
				datagram.Add((byte)(CalItemID >> 8));
				datagram.Add((byte)CalItemID);
				datagram.Add(Type);
				datagram.Add((byte)(UnitID >> 8));
				datagram.Add((byte)UnitID);
				datagram.Add(CalPointCount);

				for (int i = 0; i < CalPointCount; i++)
				{
					byte[] b = BradaTia.DataConverter.GetBytes(CalPoints[i]);
					datagram.AddRange(b);
				}
				// Actuals is indexed by CalPointCount, so it must have at least as many entries as
				// CalPoints.
				for (int i = 0; i < CalPointCount; i++)
				{
					byte[] b = BradaTia.DataConverter.GetBytes(Actuals[i]);
					datagram.AddRange(b);
				}
				datagram.Add((byte)(Date.Year >> 8));
				datagram.Add((byte)Date.Year);
				datagram.Add((byte)(Date.Month));
				datagram.Add((byte)(Date.Day));
				
				return datagram.ToArray();
			}
		}

		/// <summary>
		/// Reads the layout that Datagram writes and treats each float as 4 bytes. With 3 points it
		/// expects 6 header bytes, 24 float bytes and 4 date bytes, which is 34 in all. Any
		/// failure, such as a short array, a null array or an invalid date, makes it return null
		/// instead of throwing.
		/// </summary>
		public static MECalData Parse(byte[] datagram)
		{
			try
			{
				MECalData calData = new MECalData();
				calData.CalItemID = (ushort)(datagram[0] << 8 | datagram[1]);
				calData.Type = datagram[2];
				calData.UnitID = (ushort)(datagram[3] << 8 | datagram[4]);
				int calPointCount = (int)datagram[5];
				// The setters store fresh zeroed arrays of the right length. The loops below then
				// write into them through the getters, which return those same arrays.
				calData.CalPoints = new float[calPointCount];
				calData.Actuals = new float[calPointCount];

				int pos = 6;
				for(int i=0; i<calPointCount;i++)
				{
					float f = BradaTia.DataConverter.ToSingle(datagram, pos);
					calData.CalPoints[i] = f;
					pos += 4;
				}
				for(int i=0;i<calPointCount;i++)
				{
					float f = BradaTia.DataConverter.ToSingle(datagram, pos);
					calData.Actuals[i] = f;
					pos += 4;
				}

				// The position now points just past both float blocks. Month or day zero makes the
				// DateTime constructor throw, and the catch turns that into null.
				calData.Date = new DateTime(datagram[pos]<<8 | datagram[pos + 1],
				(int)datagram[pos+2],
				(int)datagram[pos+3]);
				return calData;
			}
            catch { return null; }
		}
	}
    #endregion

    #region HART设备的类型
    /// <summary>
    /// HART设备的类型
    /// </summary>
    public enum HartProcessType
    {
        PV,                     //压强&热水表&流量计
        PVAO,                   //压强变送器
        PercentOfRange,         //百分比
        LoopCurrent             //回路电流
    }
    #endregion

    #region 测量任务
    //测量方式
    public enum MeasuringMode
	{
		/// <summary>
		/// The alias members below share values with the main members. DCv is equal to mA, so a
		/// mission built with DCv gets the mA range.
		/// </summary>
		None = -1,
		mA = 0x01,
		V = 0x02,
		mV = 0x03,
        HART = 0x04,
        Switch = 0x05,   //开关信号
        // The names other versions' callers use.
        Hart = HART,
        STC = Switch,
        DCv = mA,
        // Modes of other versions' boards, which this board does not offer.
        Manometer = 0x06,
        LPM = 0x07,
        AuxiliaryMeasure = 0x08
	}
	
	/// <summary>
	/// The range, alarm limits, unit and display format for one measuring mode.
	/// </summary>
	public class MeasuringMission
	{
		private string _Name = "???";
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		private ushort _UnitID = 0;
		public ushort UnitID
		{
			get { return _UnitID; }
			set { _UnitID = value; }
		}

		private string _UnitName="???";
		public string UnitName
		{
			get { return _UnitName; }
			set { _UnitName = value; }
		}

		private float _Lower = 0;
		public float Lower
		{
			get { return _Lower; }
			set { _Lower = value; }
		}

		private float _Upper = 0;
		public float Upper
		{
			get { return _Upper; }
			set { _Upper = value; }
		}

		private float _AlarmLower = 0;
		public float AlarmLower
		{
			get { return _AlarmLower; }
			set { _AlarmLower = value; }
		}

		private float _AlarmUpper = 0;
		public float AlarmUpper
		{
			get { return _AlarmUpper; }
			set { _AlarmUpper = value; }
		}

        private int _digits=6;
        public int Digits
		{
			get { return _digits; }
			set { _digits = value; }
		}

		private int _Decimals = 4;
		public int Decimals
		{
			get { return _Decimals; }
			set { _Decimals = value; }
		}

        private MeasuringMode _Mode = MeasuringMode.None;
        public MeasuringMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

		/// <summary>
		/// Only the mA, V and mV modes replace these three zeros. Switch, HART and unlisted modes
		/// keep them. The getter returns the stored array itself.
		/// </summary>
		private float[] _defaultCalPoints = new float[3];
		public float[] DefaultCalPoints
		{
			get{return _defaultCalPoints;}
		}

		/// <summary>
		/// The mode is always stored. The range settings come from the switch below, and modes it
		/// does not list keep the field defaults.
		/// </summary>
		public MeasuringMission(MeasuringMode mode)
		{
			_Mode = mode;
			
			switch(mode)
			{
				case MeasuringMode.mA:
					_Name = "(-30 ~ 30)mA";
					_UnitID=0x04BB;
					_UnitName="mA";
					_Lower = -30;
					_Upper = 30;
					_AlarmLower = -31f;
					_AlarmUpper = 31;
					_digits = 6;
					_Decimals = 4;
					_defaultCalPoints= new float[] { -30, 0,  30};
					break;
				case MeasuringMode.V:
					_Name = "(-30 ~ 30)V";
					_UnitID = 0x04D8;
					_UnitName = "V";
					_Lower = -30;
					_Upper = 30;
					_AlarmLower = -31;
					_AlarmUpper = 31;
					_digits = 6;
					_Decimals = 4;
					_defaultCalPoints = new float[] { -30, 0,  30};
					break;
				case MeasuringMode.mV:
					_Name = "(-300 ~ 300)mV";
					_UnitID = 0x04DB;
					_UnitName = "mV";
					_Lower = -300;
					_Upper = 300;
					_AlarmLower = -310;
					_AlarmUpper = 310;
					_digits = 6;
					_Decimals = 3;
					_defaultCalPoints = new float[] { -300, 0,  300};
					break;
                case MeasuringMode.Switch:
                    // The name is looked up in the resources. The limits span the whole float
                    // range, so no reading counts as out of range, and the unit ID stays 0.
                    _Name = Resources.Manager.GetString("Switch");
					_UnitName = "SW";
					_Lower = float.MinValue;
					_Upper = float.MaxValue;
					_AlarmLower = float.MinValue;
					_AlarmUpper = float.MaxValue;
					_digits = 1;
					_Decimals = 0;
					break;
                case MeasuringMode.HART:
                    // The result depends on HartInfo's process type at construction time. A later
                    // change to it does not update a mission that already exists.
                    if (HartInfo.Entity.ProcessType == HartProcessType.LoopCurrent)//回路电流
                    {
                        _Name = "Hart";
					    _UnitID = 0x04BB;
					    _UnitName="mA";
					    _Lower = -30;
					    _Upper = 30;
					    _AlarmLower = -31f;
					    _AlarmUpper = 31;
					    _digits = 6;
					    _Decimals = 4;
                    }
                    else if (HartInfo.Entity.ProcessType == HartProcessType.PercentOfRange)
                    {
                        _Name = "Hart";
                        _UnitID = 0x04BB;
                        _UnitName = "%";
                        _Lower = float.MinValue;
                        _Upper = float.MaxValue;
                        _AlarmLower = float.MinValue;
                        _AlarmUpper = float.MaxValue;
                        _digits = 4;
                        _Decimals = 2;
                    }
                    else
                    {
                        _Name = "Hart";
                        _UnitID = 0x04BB;
                        _UnitName = "mA";
                        _Lower = float.MinValue;
                        _Upper = float.MaxValue;
                        _AlarmLower = float.MinValue;
                        _AlarmUpper = float.MaxValue;
                        _digits = 6;
                        _Decimals = 4;
                    }
                    break;
                // Manometer, LPM, AuxiliaryMeasure and None reach this branch. They keep the "???"
                // name and unit name, zero limits, 6 digits and 4 decimals.
                default:
					break;
			}
		}
	}
	#endregion
}
