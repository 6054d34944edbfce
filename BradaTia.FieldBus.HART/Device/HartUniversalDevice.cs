/*
 * Models one HART field device as a cache of universal-command values, each an HValueStatus that
 * pairs a value with a status. Read methods send the matching command only when a re-read is
 * forced or the cached status is not Good, then return the cache. SendCommand frames each command
 * with the identifier's preambles and unique address and passes it to the Hart object's data link.
 * Responses enter through DispatchCommandData, which checks the status bytes and picks a parser by
 * command number; the parsers decode the payload and mark fields Good. Write methods mark their
 * field Bad first, and the properties turn any error into a HartException.
 */
namespace BradaTia.FieldBus.HART.Device
{
                using System;
    using System.Xml;
    using System.Text;
    using System.Threading;
    using System.Reflection;
    using System.Collections;

    using BradaTia.FieldBus.HART.Common;

    /// <summary>
    /// Holds the Hart connection and the identifier given to the constructor. All command traffic
    /// goes through the Hart object's DataLink, and the cached values sit in protected _i fields so
    /// subclasses can read and extend them.
    /// </summary>
    public class HartUniversalDevice : IDisposable
    {
        /// <summary>
        /// Only internalGetPVDecimal takes this lock, through Monitor.TryEnter. MemberwiseCopy
        /// copies this reference rather than cloning it, so a copied device shares the same lock
        /// object with its source.
        /// </summary>
        protected object syncObject = new object();
                
        private Hart _Hart = null;  // hart obj
        
        /// <summary>
        /// Gives subclasses read access to the Hart object that SendCommand and GetBurstFrame send
        /// through.
        /// </summary>
        protected Hart hhart
        {
            get { return _Hart; }
        }
        
        /// <summary>
        /// Set at the end of Dispose(bool), so any later Dispose call returns at once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Fallback lookup for command numbers that GetCommandParser does not handle itself. When
        /// it is null, an unknown command has no parser and DispatchCommandData reports a parse
        /// error.
        /// </summary>
        public DispatchCommandParserHandler DispatchCommands = null;
        

        #region IDisposable 成员

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called. It passes false, so managed members are left
        /// alone and only the disposed flag is set.
        /// </summary>
        ~HartUniversalDevice()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// With disposing true, the identifier is disposed and dropped and the description document
        /// reference is cleared; with false, only the flag changes. An override in a subclass needs
        /// to call this base version for these members to be released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed) return;
            if (disposing)
            {
                if (this.IdentifierInfo != null)
                {
                    // Once the identifier is null, SendCommand and GetBurstFrame no longer send
                    // anything and return UnexpectedDeviceError instead.
                    this.IdentifierInfo.Dispose();
                    this.IdentifierInfo = null;
                }

                if (this.DeviceDescription != null)
                {
                    this.DeviceDescription = null;
                }
            }

            this.disposed = true;
        }
        #endregion

        #region Internal Method
                
        /// <summary>
        /// Returns the interface type itself when fieldType implements exactly interafceType,
        /// otherwise null. Callers only test the result against null.
        /// </summary>
        Type GetInterface(Type fieldType, Type interafceType)
        {
            foreach (Type tp in fieldType.GetInterfaces())
            {
                if (tp == interafceType) return tp;
            }
            return null;
        }

        /// <summary>
        /// Copies every instance field declared on HartUniversalDevice from srcDevice into this
        /// object. ICloneable fields receive a clone; every other field receives the same value or
        /// reference. A null source leaves this object untouched.
        /// </summary>
        public virtual void MemberwiseCopy(HartUniversalDevice srcDevice)
        {
            if (srcDevice == null) return;

            // GetFields is called on the base type, so its private fields such as _Hart and
            // _IdentifierInfo are included. Fields that subclasses add are not visited.
            FieldInfo[] infos = typeof(HartUniversalDevice).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (FieldInfo info in infos)
            {
                // 如果是可复制的对象，你可以直接调用它的Clone方法
                Type ictp =  GetInterface(info.FieldType, typeof(ICloneable));
                // When the source value of a cloneable field is null, the destination field keeps
                // its current value rather than being set to null.
                if(ictp != null)
                {
                    ICloneable cloneObj = (ICloneable)info.GetValue(srcDevice);
                    if(cloneObj != null) info.SetValue(this, cloneObj.Clone());
                }
                else
                {
                    // 其他的拷贝对象属性
                    info.SetValue(this, info.GetValue(srcDevice));
                }

                // 针对集合类，则拷贝集合类中得属性
                Type enuItfType = GetInterface(info.FieldType, typeof(IEnumerable));
                // Collection fields get a second pass after the field itself is copied. The
                // destination collection read here is the one just assigned, which is either the
                // clone or the shared reference.
                if (enuItfType != null)
                {
                    IEnumerable enuSrc = (IEnumerable)info.GetValue(srcDevice);
                    Type listItfType = GetInterface(info.FieldType, typeof(IList));
                    Type dicItfType = GetInterface(info.FieldType, typeof(IDictionary));

                    // Lists are walked in source order, and each cloneable element replaces the
                    // destination element at the same index i; other elements stay as copied. A
                    // source [a, b] in which only b is cloneable leaves a in place and puts
                    // b.Clone() at index 1.
                    if (listItfType != null)   // 拷贝List
                    {
                        IList enuDst = (IList)info.GetValue(this);
                        int i = 0;
                        foreach (object obj in enuSrc)
                        {
                            ictp = GetInterface(obj.GetType(), typeof(ICloneable));
                            if (ictp != null)
                            {
                                ICloneable cloneobj = (ICloneable)obj;
                                if (cloneobj != null) enuDst[i] = cloneobj.Clone();
                            }
                            i++;
                        }
                    }
                    else if (dicItfType != null)
                    {
                        // Dictionaries are updated by key. Each entry whose value is cloneable
                        // gets a clone stored under the same key in the destination, and the other
                        // entries keep the copied value.
                        IDictionary enuDst = (IDictionary)info.GetValue(this);
                        int i = 0;
                        foreach (DictionaryEntry obj in enuSrc)
                        {
                            ictp = GetInterface(obj.Value.GetType(), typeof(ICloneable));
                            if (ictp != null)
                            {
                                ICloneable cloneobj = (ICloneable)obj.Value;
                                if (cloneobj != null) enuDst[obj.Key] = cloneobj.Clone();
                            }
                            i++;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 解析命令响应数据
        /// </summary>
        /// <param name="command">命令号</param>
        /// <returns>解析命令响应数据</returns>
        protected virtual CommandParserHandler GetCommandParser(byte command)
        {
            // Maps a response's command number to the parser that decodes its data. The write
            // commands reuse the parser of the matching read: 17 uses 12, 18 uses 13, 19 uses 16
            // and 22 uses 20. Their responses are therefore decoded with the same byte layout and
            // refresh the same cache fields.
            switch (command)
            {
                #region 通用命令
                case 1:
                    return this.Command1_ParseData;//读主变量
                case 2:
                    return this.Command2_ParseData;//读主变量的百分比及电路电流
                case 3:
                    return this.Command3_ParseData;//读电流及最多四个动态变量
                case 6:
                    return this.Command6_ParseData;//写查询地址
                case 12:
                    return this.Command12_ParseData;//读信息
                case 13:
                    return this.Command13_ParseData;//读位号、描述符和日期
                case 14:
                    return this.Command14_ParseData;//读传感器信息
                case 15:
                    return this.Command15_ParseData;//读输出信息
                case 16:
                    return this.Command16_ParseData;//读最终装配码
                case 17:
                    return this.Command12_ParseData;//写信息
                case 18:
                    return this.Command13_ParseData;//写位号、描述符和日期
                case 19:
                    return this.Command16_ParseData;//写最终装配码
                case 20:
                    return this.Command20_ParseData;//读长位号
                case 22:
                    return this.Command20_ParseData;//写长位号
                #endregion

                default:
                    {
                        // Any other command is handed to the attached dispatcher, which may itself
                        // return null. A null handler ends as CommandParseError in
                        // DispatchCommandData.
                        if (DispatchCommands != null)
                        {
                            return DispatchCommands(command);
                        }
                        return null;
                    }
            }
        }

        /// <summary>
        /// 解析命令响应数据
        /// </summary>
        /// <param name="rcvFrame">接收的响应命令帧</param>
        /// <returns>命令响应码</returns>
        internal HartError DispatchCommandData(HartFrame rcvFrame)
        {
            // 取接收的设备状态字
            this._DeviceStatus = rcvFrame.Status[1];

            // The device status byte in Status[1] has already been stored by this point, so even a
            // frame that carries an error updates DeviceStatus. A frame flagged as communication
            // status is reported as a HartCommunicationError with the low seven bits of Status[0],
            // and its data is never parsed.
            if (rcvFrame.IsCommStatus)      // 通信错误
            {
                return new HartCommunicationError(rcvFrame.Command, (byte)(rcvFrame.Status[0] & 0x7F));
            }

            // Otherwise the low seven bits of Status[0] form the response code. For example, 0x85
            // masks to 5 and yields a HartCommandError with code 5, while 0x80 masks to 0 and goes
            // on to parsing.
            byte rspCode = (byte)(rcvFrame.Status[0] & 0x7f);
            if (rspCode != 0)     // 命令响应出错
            {
                return new HartCommandError(rcvFrame.Command, rspCode);
            }

            // 分发命令响应数据
            CommandParserHandler handler = this.GetCommandParser(rcvFrame.Command);
            // A parser that throws is reported as CommandParseError rather than letting the
            // exception escape to the caller. For example, a frame with fewer data bytes than the
            // parser indexes makes the array access throw.
            if(handler != null)
            {
                try
                {
                    return handler(rcvFrame);
                }
                catch (Exception )
                {
                    return HartError.CommandParseError(rcvFrame.Command);
                }
            }

            // Reached when no parser exists for the command number; this is reported the same way
            // as a failed parse.
            return HartError.CommandParseError(rcvFrame.Command);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Channel passed to DataLink.SendFrame with every command that SendCommand sends.
        /// GetBurstFrame does not pass it.
        /// </summary>
        private UInt16 channel = 0;

        /// <summary>
        /// 数据帧的发送通道
        /// </summary>
        internal UInt16 Channel
        {
            get {return this.channel; }
            set { this.channel = value; }
        }

        /// <summary>
        /// Last device status byte taken from a dispatched response. It stays 0 until the first
        /// response arrives.
        /// </summary>
        private byte _DeviceStatus;

        /// <summary>
        /// 设备状态
        /// </summary>
        public byte DeviceStatus
        {
            get { return _DeviceStatus; }
        }

        #region Device Identifier Properties

        /// <summary>
        /// Set by the constructor. It supplies preambles and the unique address to SendCommand and
        /// GetBurstFrame, backs every identity property, and is disposed in Dispose(true).
        /// </summary>
        private UniqueIdentifier _IdentifierInfo = null;

        /// <summary>
        /// 设备唯一身份标示
        /// </summary>
        public UniqueIdentifier IdentifierInfo
        {
            get { return _IdentifierInfo; }
            protected set { _IdentifierInfo = value; }
        }

        /// <summary>
        /// 制造商
        /// </summary>
        public virtual string Manufacturer
        {
            // Looks the manufacturer id up in HManufacturer. When no entry exists, the id is shown
            // as four hex digits, so id 0x26 reads "0026". Like the other identity properties, it
            // dereferences IdentifierInfo and throws NullReferenceException when that is null.
            get
            {
                HManufacturer manufacturer = HManufacturer.GetManufacturerById(this.IdentifierInfo.Manufacture_Id);
                if (manufacturer != null) return manufacturer.Name;
                else
                {
                    return this.IdentifierInfo.Manufacture_Id.ToString("X4");
                }
            }
        }

        /// <summary>
        /// 设备类型
        /// </summary>
        public virtual string DeviceType
        {
            get
            {
                // Uses the same scheme as Manufacturer: the HDeviceType name when one is known,
                // otherwise the type code as four hex digits.
                HDeviceType devType = HDeviceType.GetHDeviceTypeById(this.IdentifierInfo.Device_Type);
                if (devType != null) return devType.Name;
                else
                {
                    return this.IdentifierInfo.Device_Type.ToString("X4");
                }
            }
        }

        /// <summary>
        /// 设备编号
        /// </summary>
        public virtual string DeviceId
        {
            get { return IdentifierInfo.Device_ID.ToString(); }
        }

        /// <summary>
        /// 通用命令规范版本
        /// </summary>
        public virtual string UniversalRevision
        {
            // Universal_Rev is cast to byte and padded to three digits, so revision 7 reads "007".
            // The hardware, software and device revisions use the same D3 format.
            get { return ((byte)IdentifierInfo.Universal_Rev).ToString("D3"); }
        }

        /// <summary>
        /// 硬件版本
        /// </summary>
        public virtual string HardwareRevision
        {
            get { return IdentifierInfo.Hard_Rev.ToString("D3"); }
        }

        /// <summary>
        /// 软件版本
        /// </summary>
        public virtual string SoftwareRevision
        {
            get { return IdentifierInfo.Soft_Rev.ToString("D3"); }
        }

        /// <summary>
        /// 设备命令规范版本
        /// </summary>
        public virtual string DeviceRevision
        {
            get { return IdentifierInfo.Device_Rev.ToString("D3"); }
        }


        /// <summary>
        /// 前导码字节数
        /// </summary>
        public virtual byte Preambles
        {
            get { return IdentifierInfo.Preambles; }
        }
        #endregion
        #region Process Variable Properties
        /// <summary>
        /// 主变量
        /// </summary>
        protected HValueStatus<float> _iPV = new HValueStatus<float>(float.NaN);

        /// <summary>
        /// 主变量小数位数
        /// </summary>
        protected HValueStatus<byte> _iPVDecimal = new HValueStatus<byte>((byte)4);


        /// <summary>
        /// Works out how many decimals to show for the PV and caches the count in _iPVDecimal. It
        /// recomputes when forced, or when the count, the PV unit code, LRV or URV is not Good;
        /// otherwise it returns the cached count with a null error. The recompute runs only if
        /// Monitor.TryEnter gets the lock at once. When another thread holds the lock, the call
        /// returns the current count without waiting.
        /// </summary>
        private HartError internalGetPVDecimal(bool bForceToRead, out byte pvDecimal)
        {
            HartError code = null;

            // 判断状态项
            if (bForceToRead || !this.iPVDecimal.IsGood || !this.iPV_Unit_Code.IsGood
                || !this.iLRV.IsGood || !this.iURV.IsGood)
            {
                if (Monitor.TryEnter(this.syncObject))
                {
                    // 初始化
                    this.iPVDecimal = new HValueStatus<byte>((byte)4);
                    // pvDecimal has to be assigned before the early returns that follow. At that
                    // point it carries the default of 4 set just before.
                    pvDecimal = this.iPVDecimal.Value;

                    #region 读相应的信息
                    // 读量程下限
                    float lower;
                    // LRV and URV come from command 15 when they are not cached, or always when
                    // forced. The lock is released on each error path because those paths leave
                    // the method before the normal Exit.
                    code = this.ReadLRV(bForceToRead, out lower);
                    if (!HartError.IsNullOrNoError(code))
                    {
                        Monitor.Exit(this.syncObject);
                        return code;
                    }
                    // 读量程上限
                    float upper;
                    code = this.ReadURV(bForceToRead, out upper);
                    if (!HartError.IsNullOrNoError(code))
                    {
                        Monitor.Exit(this.syncObject);
                        return code;
                    }
                    #endregion

                    // 开始计算PVD
                    byte bLen1 = (byte)(Math.Log10(Math.Abs((int)this.iURV.Value)) + 1);
                    byte bLen2 = (byte)(Math.Log10(Math.Abs((int)this.iLRV.Value)) + 1);

                    // bLen1 and bLen2 are the digit counts of the integer parts of URV and LRV,
                    // computed as floor of log10 plus one. The decimals then fill a six-digit
                    // display: 6 minus the larger count, with a count below 1 treated as 1 and a
                    // result below 0 clamped to 0. For example, URV 250 and LRV -50 give 3 and 2
                    // digits, so 3 decimals; URV 1500 gives 2 decimals; URV 2000000 gives 0.
                    int j = Math.Max(bLen1, bLen2);
                    int i = 6 - (j < 1 ? 1 : j);
                    // The count is written into the existing entry and marked Good, so the next
                    // call returns it without reading the range again.
                    this._iPVDecimal.Value = (byte)(i>0?i:0);
                    this._iPVDecimal.Status = HValueStatus.Good;

                    Monitor.Exit(this.syncObject);
                }
            }

            // Reached after a recompute, when nothing needed recomputing, or when the lock was
            // busy. In the last two cases code is still null.
            pvDecimal = this.iPVDecimal.Value;
            return code;
        }

        /// <summary>
        /// 主变量单位代码
        /// </summary>
        protected HValueStatus<byte> _iPV_Unit_Code;


        /// <summary>
        /// 第二变量
        /// </summary>
        protected HValueStatus<float> _iSV = new HValueStatus<float>(float.NaN);


        /// <summary>
        /// 第二变量单位代码
        /// </summary>
        protected HValueStatus<byte> _iSV_Unit_Code;


        /// <summary>
        /// 第三变量
        /// </summary>
        protected HValueStatus<float> _iTV = new HValueStatus<float>(float.NaN);


        /// <summary>
        /// 第三变量单位代码
        /// </summary>
        protected HValueStatus<byte> _iTV_Unit_Code;



        /// <summary>
        /// 第四变量
        /// </summary>
        protected HValueStatus<float> _iFV = new HValueStatus<float>(float.NaN);


        /// <summary>
        /// 第四变量单位代码
        /// </summary>
        protected HValueStatus<byte> _iFV_Unit_Code;



        #endregion Process Variable Properties
        #region Optional Process Variable and Common-practice Message Properties

        /// <summary>
        /// 主变量电流值
        /// </summary>
        protected HValueStatus<float> _iCurrent = new HValueStatus<float>(float.NaN);

        /// <summary>
        /// 回路电流「百分比」显示模式
        /// </summary>
        protected HValueStatus<float> _iPercentOfRange = new HValueStatus<float>(float.NaN);

        /// <summary>
        /// 消息
        /// </summary>
        protected HValueStatus<string> _iMessage = new HValueStatus<string>();

        /// <summary>
        /// 位号
        /// </summary>
        protected HValueStatus<string> _iTag = new HValueStatus<string>();

        /// <summary>
        /// 描述符
        /// </summary>
        protected HValueStatus<string> _iDescriptor = new HValueStatus<string>();


        /// <summary>
        /// 最后修改日期
        /// </summary>
        protected HValueStatus<DateTime> _iDate = new HValueStatus<DateTime>();

        /// <summary>
        /// 传感器序列号
        /// </summary>
        protected HValueStatus<uint> _iSensor_SN = new HValueStatus<uint>();

        /// <summary>
        /// 传感器测量单位代码
        /// </summary>
        protected HValueStatus<byte> _iSensor_Unit_Code = new HValueStatus<byte>();

        /// <summary>
        /// 传感器量程下限
        /// </summary>
        protected HValueStatus<float> _iSensor_Lower_Limit = new HValueStatus<float>();

        /// <summary>
        /// 传感器量程上限
        /// </summary>
        protected HValueStatus<float> _iSensor_Upper_Limit = new HValueStatus<float>();

        /// <summary>
        /// 传感器小量程
        /// </summary>
        protected HValueStatus<float> _iSensor_Min_Span = new HValueStatus<float>();

        /// <summary>
        /// 报警方向代码
        /// </summary>
        protected HValueStatus<byte> _iAlarm_Code = new HValueStatus<byte>();

        /// <summary>
        /// 二次变换函数代码
        /// </summary>
        protected HValueStatus<byte> _iTransfer_Function_Code = new HValueStatus<byte>();

        /// <summary>
        /// 写保护代码
        /// </summary>
        protected HValueStatus<byte> _iWrite_Protect_Code = new HValueStatus<byte>();

        /// <summary>
        /// 量程单位代码
        /// </summary>
        protected HValueStatus<byte> _iRange_Unit_Code = new HValueStatus<byte>();

        /// <summary>
        /// 量程上限
        /// </summary>
        protected HValueStatus<float> _iURV = new HValueStatus<float>();

        /// <summary>
        /// 量程下限
        /// </summary>
        protected HValueStatus<float> _iLRV = new HValueStatus<float>();

        /// <summary>
        /// 输出触发阻尼时间
        /// </summary>
        protected HValueStatus<float> _iDamping = new HValueStatus<float>();

        /// <summary>
        /// 最终装配码
        /// </summary>]
        protected HValueStatus<uint> _iFinal_Asmbly_Code = new HValueStatus<uint>();

        /// <summary>
        /// 长位号
        /// </summary>
        protected HValueStatus<string> _iLongTag = new HValueStatus<string>();

        /// <summary>
        /// 回路电流电平编码
        /// </summary>
        protected HValueStatus<byte> _iLoopCurrentMode = new HValueStatus<byte>();

        #endregion
        #region Burst Mode Properties

        /// <summary>
        /// 突发命令
        /// </summary>
        protected HValueStatus<byte> _iBurst_Command = new HValueStatus<byte>((byte)1);


        /// <summary>
        /// 突发模式编码
        /// </summary>
        protected HValueStatus<byte> _iBurst_Mode_Code = new HValueStatus<byte>((byte)0);

        #endregion
        #endregion
        #region 设备描述文件（DD文档）
        /// <summary>
        /// Holds the XML device description. Its setter is internal, and Dispose(true) only clears
        /// this reference.
        /// </summary>
        private XmlDocument _DDXmlDoc = null;

        /// <summary>
        /// 设备描述XML文档
        /// </summary>
        public virtual XmlDocument DeviceDescription
        {
            get { return _DDXmlDoc; }
            internal set { _DDXmlDoc = value; }
        }

        #endregion

        #region Constructor Method
        /// <summary>
        /// Stores the connection and the identifier without sending any command. Every value is
        /// fetched later, on its first read.
        /// </summary>
        public HartUniversalDevice(Hart hart, UniqueIdentifier identifier)
        {
            this._Hart = hart;
            this._IdentifierInfo = identifier;
            this._DDXmlDoc = null;
        }
        #endregion
        #region Command Parse Data Method
                        
        /// <summary>
        /// Command 1 response: byte 0 is the PV unit code and bytes 1-4 are the PV, a float decoded
        /// by Hart.BytesToFloat. The range unit code is then taken from the PV unit code.
        /// </summary>
        private HartError Command1_ParseData(HartFrame rcvFrame)
        {
            this._iPV_Unit_Code.Value = rcvFrame.Data[0];
            this._iPV_Unit_Code.Status = HValueStatus.Good;

            this._iPV.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
            this._iPV.Status = HValueStatus.Good;

            this._iRange_Unit_Code = this._iPV_Unit_Code;

            return HartError.NoError;
        }

        /// <summary>
        /// Command 2 response: bytes 0-3 are the loop current and bytes 4-7 are the percent of
        /// range.
        /// </summary>
        private HartError Command2_ParseData(HartFrame rcvFrame)
        {
            this._iCurrent.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
            this._iCurrent.Status = HValueStatus.Good;

            this._iPercentOfRange.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
            this._iPercentOfRange.Status = HValueStatus.Good;

            return HartError.NoError;
        }
        
        /// <summary>
        /// Command 3 response, whose length depends on how many variables are reported. Current
        /// (bytes 0-3), PV unit (byte 4) and PV (bytes 5-8) are always read. SV (unit 9, value
        /// 10-13) needs at least 14 data bytes, TV (unit 14, value 15-18) at least 19, and FV (unit
        /// 19, value 20-23) exactly 24. A 14-byte frame therefore updates current, PV and SV and
        /// leaves TV and FV as they were.
        /// </summary>
        private HartError Command3_ParseData(HartFrame rcvFrame)
        {
            this._iCurrent.Value = Hart.BytesToFloat(rcvFrame.Data, 0);
            this._iCurrent.Status = HValueStatus.Good;

            this._iPV_Unit_Code.Value = (byte)rcvFrame.Data[4];
            this._iPV_Unit_Code.Status = HValueStatus.Good;

            this._iPV.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
            this._iPV.Status = HValueStatus.Good;

            if (rcvFrame.DataCount >= 14)
            {
                this._iSV_Unit_Code.Value = (byte)rcvFrame.Data[9];
                this._iSV_Unit_Code.Status = HValueStatus.Good;

                this._iSV.Value = Hart.BytesToFloat(rcvFrame.Data, 10);
                this._iSV.Status = HValueStatus.Good;
            }

            if (rcvFrame.DataCount >= 19)
            {
                this._iTV_Unit_Code.Value = rcvFrame.Data[14];
                this._iTV_Unit_Code.Status = HValueStatus.Good;

                this._iTV.Value = Hart.BytesToFloat(rcvFrame.Data, 15);
                this._iTV.Status = HValueStatus.Good;
            }

            if (rcvFrame.DataCount == 24)
            {
                this._iFV_Unit_Code.Value = rcvFrame.Data[19];
                this._iFV_Unit_Code.Status = HValueStatus.Good;

                this._iFV.Value = Hart.BytesToFloat(rcvFrame.Data, 20);
                this._iFV.Status = HValueStatus.Good;
            }

            // As with command 1, the range unit code follows the PV unit code.
            this._iRange_Unit_Code = this._iPV_Unit_Code;

            return HartError.NoError;
        }

        /// <summary>
        /// Command 6 response: byte 0 becomes the identifier's polling address. The loop current
        /// mode in byte 1 is stored only when the data has a second byte; a one-byte response
        /// leaves iLoopCurrentMode unchanged.
        /// </summary>
        private HartError Command6_ParseData(HartFrame rcvFrame)
        {
            this.IdentifierInfo.Polling_Address = rcvFrame.Data[0];
            if (rcvFrame.Data.Length>=2)
            {
                this._iLoopCurrentMode.Value = rcvFrame.Data[1];
                this._iLoopCurrentMode.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }
        
        /// <summary>
        /// Commands 12 and 17: the whole data field is packed ASCII. It is unpacked by
        /// PackedASCII.Decode and read as ASCII characters into the message.
        /// </summary>
        private HartError Command12_ParseData(HartFrame rcvFrame)
        {
            char[] messages
                = new ASCIIEncoding().GetChars(PackedASCII.Decode(rcvFrame.Data, 0, rcvFrame.Data.Length));
            this._iMessage.Value = new string(messages);
            this._iMessage.Status = HValueStatus.Good;

            return HartError.NoError;
        }

        /// <summary>
        /// Commands 13 and 18: bytes 0-5 unpack to the tag and bytes 6-17 to the descriptor. Bytes
        /// 18, 19 and 20 are day, month and years since 1900, so 15, 6, 120 gives 15 June 2020.
        /// </summary>
        private HartError Command13_ParseData(HartFrame rcvFrame)
        {
            char[] tags = new ASCIIEncoding().GetChars(PackedASCII.Decode(rcvFrame.Data, 0, 6));
            this._iTag.Value = new string(tags);
            this._iTag.Status = HValueStatus.Good;

            char[] descriptor
                = new ASCIIEncoding().GetChars(PackedASCII.Decode(rcvFrame.Data, 6, 12));
            this._iDescriptor.Value = new string(descriptor);
            this._iDescriptor.Status = HValueStatus.Good;

            // An impossible date, such as month 0, makes the DateTime constructor throw. The date
            // then falls back to 1 January 1900 and is still marked Good.
            try
            {
                this._iDate.Value = new DateTime(1900 + (int)rcvFrame.Data[20],
                        (int)rcvFrame.Data[19], (int)rcvFrame.Data[18]);
            }
            catch
            {
                this._iDate.Value = new DateTime(1900, 1, 1);
            }
            this._iDate.Status = HValueStatus.Good;

            return HartError.NoError;
        }

        /// <summary>
        /// Command 14 response: bytes 0-2 are a big-endian 24-bit serial number. They are reversed
        /// into a four-byte array for BitConverter, which on a little-endian machine turns 0x01,
        /// 0x02, 0x03 into 0x010203 = 66051. Byte 3 is the unit code, followed by floats for the
        /// upper limit (4-7), lower limit (8-11) and minimum span (12-15).
        /// </summary>
        private HartError Command14_ParseData(HartFrame rcvFrame)
        {
            this._iSensor_SN.Value
                = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[2], rcvFrame.Data[1], 
                    rcvFrame.Data[0], 0 }, 0);
            this._iSensor_SN.Status = HValueStatus.Good;

            this._iSensor_Unit_Code.Value = rcvFrame.Data[3];
            this._iSensor_Unit_Code.Status = HValueStatus.Good;

            this._iSensor_Upper_Limit.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
            this._iSensor_Upper_Limit.Status = HValueStatus.Good;

            this._iSensor_Lower_Limit.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
            this._iSensor_Lower_Limit.Status = HValueStatus.Good;

            this._iSensor_Min_Span.Value = Hart.BytesToFloat(rcvFrame.Data, 12);
            this._iSensor_Min_Span.Status = HValueStatus.Good;

            return HartError.NoError;
        }

        /// <summary>
        /// Command 15 response: alarm code, transfer function code and range unit code are in bytes
        /// 0-2. URV (3-6), LRV (7-10) and damping (11-14) follow as floats, and the write-protect
        /// code is in byte 15. The range unit code stored here is overwritten whenever a command 1
        /// or 3 response arrives later.
        /// </summary>
        private HartError Command15_ParseData(HartFrame rcvFrame)
        {
            this._iAlarm_Code.Value = rcvFrame.Data[0];
            this._iAlarm_Code.Status = HValueStatus.Good;

            this._iTransfer_Function_Code.Value = rcvFrame.Data[1];
            this._iTransfer_Function_Code.Status = HValueStatus.Good;

            this._iRange_Unit_Code.Value = rcvFrame.Data[2];
            this._iRange_Unit_Code.Status = HValueStatus.Good;

            this._iURV.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
            this._iURV.Status = HValueStatus.Good;

            this._iLRV.Value = Hart.BytesToFloat(rcvFrame.Data, 7);
            this._iLRV.Status = HValueStatus.Good;

            this._iDamping.Value = Hart.BytesToFloat(rcvFrame.Data, 11);
            this._iDamping.Status = HValueStatus.Good;

            this._iWrite_Protect_Code.Value = rcvFrame.Data[15];
            this._iWrite_Protect_Code.Status = HValueStatus.Good;

            return HartError.NoError;
        }

        /// <summary>
        /// Commands 16 and 19: the final assembly number is a big-endian 24-bit value in bytes 0-2,
        /// rebuilt the same way as the command 14 serial number.
        /// </summary>
        private HartError Command16_ParseData(HartFrame rcvFrame)
        {
            this._iFinal_Asmbly_Code.Value
                = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[2], rcvFrame.Data[1],
                    rcvFrame.Data[0], 0 }, 0);
            this._iFinal_Asmbly_Code.Status = HValueStatus.Good;

            return HartError.NoError;

        }

        /// <summary>
        /// Commands 20 and 22: the whole data field is decoded as ISO-8859-1, or as ASCII if that
        /// encoding cannot be obtained. Both encodings map one byte to one character, so a 32-byte
        /// field gives a 32-character string that keeps any padding spaces.
        /// </summary>
        private HartError Command20_ParseData(HartFrame rcvFrame)
        {
            Encoding enc = null;
            try
            {
                enc = Encoding.GetEncoding("iso-8859-1");
            }
            catch
            {
                enc = System.Text.Encoding.ASCII;
            }

            // write back
            this._iLongTag.Value = enc.GetString(rcvFrame.Data, 0, rcvFrame.Data.Length);
            this._iLongTag.Status = HValueStatus.Good;

            return HartError.NoError;
        }

        #endregion

        #region 发送通用命令的方法
        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="command">命令编码</param>
        /// <param name="data">命令体数据</param>
        /// <returns>命令请求响应结果</returns>
        public HartError SendCommand(byte command, byte[] data)
        {
            // Sends with a retry count of 1 and an empty-wait count of 18; every read and write
            // method in this class goes through this overload.
            return this.SendCommand(command, data, (byte)1, 18);
        }

        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="command">命令编码</param>
        /// <param name="data">命令体数据</param>
        /// <param name="retries">命令重试次数</param>
        /// <param name="emptyCount">串口为空的时候等待时间</param>
        /// <returns>命令请求响应结果</returns>
        public HartError SendCommand(byte command, byte[] data,byte retries, int emptyCount)
        {
            HartError error=null;
            // Without an identifier there is no address to send to. An UnexpectedDeviceError is
            // built, published through the Hart object's ErrorPublished, and returned without any
            // frame going out.
            if (this._IdentifierInfo == null)
            {
                error = HartError.UnexpectedDeviceError(command);// Negotiating device info

                this._Hart.ErrorPublished(new HartErrorReceivedEventArgs(error));
            }
            else
            {
                // The frame carries the identifier's preamble count and unique address. The result
                // is whatever the data link's SendFrame returns, and callers test it with
                // IsNullOrNoError.
                HartFrame sendFrame
                    = new HartFrame(this._IdentifierInfo.Preambles,
                        this._IdentifierInfo.UniqueAddress, command, data);
                error = this._Hart.DataLink.SendFrame(sendFrame, this.channel, retries, emptyCount);
            }

            return error;
        }

        /// <summary>
        /// 发送突发帧请求获取一个数据帧
        /// </summary>
        /// <returns>命令请求响应结果</returns>
        public HartError GetBurstFrame()
        {
            HartError error = null;
            if (this._IdentifierInfo == null)
            {
                // Performs the same identity check as SendCommand, reporting the error against
                // command 0xFF.
                error = HartError.UnexpectedDeviceError(0xFF);// Negotiating device info

                this._Hart.ErrorPublished(new HartErrorReceivedEventArgs(error));
            }
            else
            {
                // A command 0xFF frame with no data is given to DataLink.GetBurstFrame rather than
                // SendFrame. Neither the channel nor any retry setting is passed.
                HartFrame burstFrame
                    = new HartFrame(this._IdentifierInfo.Preambles,
                        this._IdentifierInfo.UniqueAddress, 0xFF, null);
                error = this._Hart.DataLink.GetBurstFrame(burstFrame);
            }

            return error;
        }
        #endregion
        #region 设备的HART协议规范的相关通用命令读写方法
        /// <summary>
        /// 读主变量命令(Command #3) 
        /// </summary>
        /// <param name="pv">主变量数值</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadPV(bool bForceToRead, out float pv)
        {
            HartError code = null;

            // Sends command 3 only when forced or when the cached PV is not Good; with a Good
            // cache, the result is the cached value and a null error. After a send, the value is
            // read from _iPV, where Command3_ParseData places it whenever a response is
            // dispatched.
            if (bForceToRead || !this.iPV.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            // On any error the cache is replaced by a fresh NaN entry, so the caller receives NaN
            // together with the error.
            if (!HartError.IsNullOrNoError(code)) this._iPV = new HValueStatus<float>(float.NaN); 
    
            pv = this.iPV.Value;
            
            return code;
        }

        /// <summary>
        /// 主变量
        /// </summary>
        /// <param name="pv">主变量数值</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatilePV(out float pv)
        {
            // Calls ReadPV without forcing, so a Good cached PV comes back without any traffic.
            HartError code = this.ReadPV(false, out pv);

            // After the value is taken, the PV status is set to Initial in place of the Good set
            // by the parser, whether or not the read succeeded.
            this._iPV.Status = HValueStatus.Initial;
            return code;
        }

        /// <summary>
        /// 主变量
        /// </summary>
        public virtual float PV
        {
            get
            {
                float pv;
                HartError code = this.ReadVolatilePV(out pv);

                // Reads through ReadVolatilePV, so each get leaves the PV status at Initial. A
                // failed read throws HartException carrying the error rather than returning NaN.
                if (HartError.IsNullOrNoError(code)) return pv;
                {
                    throw new HartException(code);
                }
            }
        }

        /// <summary>
        /// 主变量小数位数
        /// </summary>
        public virtual byte PVDecimal
        {
            get
            {
                byte pvDec;
                // Uses the cached decimal count when everything it depends on is Good, and
                // otherwise recomputes it from LRV and URV. Any read error during that recompute
                // is thrown as HartException.
                HartError error = internalGetPVDecimal(false, out pvDec);
                if (HartError.IsNullOrNoError(error)) return pvDec;
                else
                {
                    throw new HartException(error);
                }
            }
        }


        /// <summary>
        /// 读主变量单位命令(Command #1) 
        /// </summary>
        /// <param name="pvUnitCode">主变量单位编码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadPVUnitCode(bool bForceToRead, out byte pvUnitCode)
        {
            HartError code = null;

            // Command 1 carries only the PV unit and value, which is enough here. On error the
            // unit code resets to 0, which PVUnit shows as an empty string.
            if (bForceToRead || !this.iPV_Unit_Code.IsGood)
            {
                code = this.SendCommand(1, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iPV_Unit_Code = new HValueStatus<byte>((byte)0); 
    
            pvUnitCode = this.iPV_Unit_Code.Value;
            
            return code;
        }


        /// <summary>
        /// 主变量单位命令
        /// </summary>
        public virtual string PVUnit
        {
            get
            {
                byte pvUntCode = this.PVUnitCode;
                // Unit code 0 gives an empty unit, and a code with no HUnit entry is shown as its
                // decimal number; for example, 250 gives "250".
                if (pvUntCode == 0) return string.Empty;

                HUnit unit = HUnit.GetUnitByCode(pvUntCode);
                if (unit != null)
                    return unit.Name;
                else
                    return pvUntCode.ToString();
            }
        }

        /// <summary>
        /// 主变量的单位代码
        /// </summary>
        public virtual byte PVUnitCode
        {
            get
            {
                byte code;
                HartError error = this.ReadPVUnitCode(false, out code);
                if (HartError.IsNullOrNoError(error))
                    return code;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读电流命令(Command #3) 
        /// </summary>
        /// <param name="current">电流</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadCurrent(bool bForceToRead, out float current)
        {
            HartError code = null;

            // Current comes from command 3, like the PV, so one command 3 response refreshes both
            // caches. On error the current becomes NaN.
            if (bForceToRead || !this.iCurrent.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iCurrent = new HValueStatus<float>(float.NaN); 
    
            current = this.iCurrent.Value;

            return code;
        }

        /// <summary>
        /// 电流
        /// </summary>
        /// <param name="current">电流数值</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatileCurrent(out float current)
        {
            // Calls ReadCurrent without forcing, then sets the current status to Initial in place
            // of Good, as ReadVolatilePV does for the PV.
            HartError code = this.ReadCurrent(false, out current);

            this._iCurrent.Status = HValueStatus.Initial;

            return code;
        }

        /// <summary>
        /// 电路电流
        /// </summary>
        public virtual float Current
        {
            get
            {
                float current;
                // A failed read throws HartException; on success the current status is left at
                // Initial.
                HartError code = this.ReadVolatileCurrent(out current);

                if (HartError.IsNullOrNoError(code)) return current;
                else throw new HartException(code);
            }
        }

        /// <summary>
        /// 电流单位
        /// </summary>
        public virtual string CurrentAppendix
        {
            get
            {
                return "mA";
            }
        }

        /// <summary>
        /// 主变量百分比命令(Command #2) 
        /// </summary>
        /// <param name="percent">主变量百分比数值</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadPercentOfRange(bool bForceToRead, out float percent)
        {
            HartError code = null;

            if (bForceToRead || !this.iPercentOfRange.IsGood)
            {
                // Percent of range is read with command 2, whose response also refreshes the
                // current cache.
                code = this.SendCommand(2, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iPercentOfRange = new HValueStatus<float>(float.NaN); 
    
            percent = this.iPercentOfRange.Value;

            return code;
        }

        /// <summary>
        /// 主变量百分比
        /// </summary>
        /// <param name="percent">主变量百分比数值</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatilePercentOfRange(out float percent)
        {
            HartError code = this.ReadPercentOfRange(false, out percent);

            this._iPercentOfRange.Status = HValueStatus.Initial;

            return code;
        }

        
        /// <summary>
        /// 量程百分比
        /// </summary>
        public virtual float PercentOfRange
        {
            get
            {
                float percent;
                // Reads through ReadVolatilePercentOfRange, so each get leaves the percent status
                // at Initial.
                HartError code = this.ReadVolatilePercentOfRange(out percent);

                if (HartError.IsNullOrNoError(code)) return percent;
                else throw new HartException(code);
            }
        }

        /// <summary>
        /// 量程百分比单位
        /// </summary>
        public virtual string PercentOfRangeAppendix
        {
            get
            {
                return "%";
            }
        }

        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 第二变量
        /// </summary>
        /// <param name="sv">传感器2</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatileSV(bool bForceToRead, out float sv)
        {
            HartError code = null;

            // Unlike ReadPV, this method holds both the forced check and the status reset. Command
            // 3 is sent when forced or when the SV is not Good, and afterwards the SV status is
            // set to Initial whatever the outcome.
            if (bForceToRead || !this.iSV.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            // On error the SV cache is reset to NaN before the value is read out.
            if (!HartError.IsNullOrNoError(code)) this._iSV = new HValueStatus<float>(float.NaN);
    
            sv = this.iSV.Value;

            this._iSV.Status = HValueStatus.Initial;

            return code;
        }


        /// <summary>
        /// 第二变量
        /// </summary>
        public virtual float SV
        {
            get
            {
                float sv;
                HartError code = this.ReadVolatileSV(false, out sv);

                if (HartError.IsNullOrNoError(code)) return sv;
                else throw new HartException(code);
            }
        }

        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 第二变量的单位代码
        /// </summary>
        /// <param name="svUnitCode">传感器2单位编码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadSVUnitCode(bool bForceToRead, out byte svUnitCode)
        {
            HartError code = null;

            // The SV unit code shares command 3 with the SV value. On error it resets to 0, which
            // SVUnit shows as an empty string.
            if (bForceToRead || !this.iSV_Unit_Code.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iSV_Unit_Code = new HValueStatus<byte>((byte)0);

            svUnitCode = this.iSV_Unit_Code.Value;

            return code;
        }

        /// <summary>
        /// 第二变量的单位代码
        /// </summary>
        public virtual string SVUnit
        {
            get
            {
                byte svUntCode = this.SVUnitCode;
                // Follows the same display rule as PVUnit: 0 is empty and an unknown code prints
                // as its number.
                if (svUntCode == 0) return string.Empty;

                HUnit unit = HUnit.GetUnitByCode(svUntCode);
                if (unit!=null)
                    return unit.Name;
                else
                    return svUntCode.ToString();
            }
        }

        /// <summary>
        /// 第二变量的单位代码
        /// </summary>
        public virtual byte SVUnitCode
        {
            get
            {
                byte code;
                HartError error = this.ReadSVUnitCode(false, out code);
                if (HartError.IsNullOrNoError(error))
                    return code;
                else
                    throw new HartException(error);
            }
        }


        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 第三变量
        /// </summary>
        /// <param name="tv">传感器3</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatileTV(bool bForceToRead, out float tv)
        {
            HartError code = null;

            // Follows the same pattern as ReadVolatileSV. The TV is refreshed only when a command
            // 3 response has at least 19 data bytes.
            if (bForceToRead || !this.iTV.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iTV = new HValueStatus<float>(float.NaN); 
    
            tv = this.iTV.Value;

            this._iTV.Status = HValueStatus.Initial;

            return code;
        }

        /// <summary>
        /// 第三变量
        /// </summary>
        public virtual float TV
        {
            get
            {
                float tv;
                HartError code = this.ReadVolatileTV(false, out tv);

                if (HartError.IsNullOrNoError(code)) return tv;
                else throw new HartException(code);
            }
        }

        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 第三变量的单位代码
        /// </summary>
        /// <param name="tvUnitCode">传感器3单位编码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadTVUnitCode(bool bForceToRead, out byte tvUnitCode)
        {
            HartError code = null;

            // The TV unit code comes from byte 14 of a command 3 response with 19 or more bytes,
            // and resets to 0 on error.
            if (bForceToRead || !this.iTV_Unit_Code.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iTV_Unit_Code = new HValueStatus<byte>((byte)0);

            tvUnitCode = this.iTV_Unit_Code.Value;

            return code;
        }


        /// <summary>
        /// 第三变量单位
        /// </summary>
        public virtual string TVUnit
        {
            get
            {
                byte tvUntCode = this.TVUnitCode;
                if (tvUntCode == 0) return string.Empty;

                HUnit unit = HUnit.GetUnitByCode(tvUntCode);
                if (unit != null)
                    return unit.Name;
                else
                    return tvUntCode.ToString();
            }
        }

        /// <summary>
        /// 第三变量的单位代码
        /// </summary>
        public virtual byte TVUnitCode
        {
            get
            {
                byte code;
                HartError error = this.ReadTVUnitCode(false, out code);
                if (HartError.IsNullOrNoError(error))
                    return code;
                else
                    throw new HartException(error);
            }
        }


        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 第四变量
        /// </summary>
        /// <param name="fv">传感器4</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatileFV(bool bForceToRead, out float fv)
        {
            HartError code = null;

            // Follows the same pattern as ReadVolatileSV. The FV is filled only from a command 3
            // response of exactly 24 data bytes, so a shorter response leaves it at its previous
            // value, which is NaN at first.
            if (bForceToRead || !this.iFV.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iFV = new HValueStatus<float>(float.NaN); 
    
            fv = this.iFV.Value;

            this._iFV.Status = HValueStatus.Initial;

            return code;
        }

        /// <summary>
        /// 第四变量
        /// </summary>
        public virtual float FV
        {
            get
            {
                float fv;
                HartError code = this.ReadVolatileFV(false, out fv);

                if (HartError.IsNullOrNoError(code)) return fv;
                else throw new HartException(code);
            }
        }

        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 第四变量的单位代码
        /// </summary>
        /// <param name="fvUnitCode">传感器4单位编码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadFVUnitCode(bool bForceToRead, out byte fvUnitCode)
        {
            HartError code = null;

            // The FV unit code comes from byte 19 of a 24-byte command 3 response, and resets to 0
            // on error.
            if (bForceToRead || !this.iFV_Unit_Code.IsGood)
            {
                code = this.SendCommand(3, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iFV_Unit_Code = new HValueStatus<byte>((byte)0);

            fvUnitCode = this.iFV_Unit_Code.Value;

            return code;
        }

        /// <summary>
        /// 第四变量单位
        /// </summary>
        public virtual string FVUnit
        {
            get
            {
                byte fvUntCode = this.FVUnitCode;
                if (fvUntCode == 0) return string.Empty;

                HUnit unit = HUnit.GetUnitByCode(fvUntCode);
                if (unit != null)
                    return unit.Name;
                else
                    return fvUntCode.ToString();
            }
        }

        /// <summary>
        /// 第四变量的单位代码
        /// </summary>
        public virtual byte FVUnitCode
        {
            get
            {
                byte code;
                HartError error = this.ReadFVUnitCode(false, out code);
                if (HartError.IsNullOrNoError(error))
                    return code;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读两个或更多变量值命令(Command #3)
        /// 电流及主、第二、三、四变量值
        /// </summary>
        /// <param name="dynVars">电流、主变量、第二变量、第三变量、第四变量</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadVolatileCurrentAndFourDV(bool bForceToRead, out float[]dynVars)
        {
            HartError code = null;

            // Sends one command 3 when any of the five values is not Good, then returns current,
            // PV, SV, TV and FV in that order. Unlike the single-value readers, it neither resets
            // failed values to NaN nor sets statuses to Initial, so after an error the array holds
            // the previous cache contents alongside the error.
            if (bForceToRead || !this.iCurrent.IsGood
                || (!this.iPV.IsGood || !this.iSV.IsGood || !this.iTV.IsGood || !this.iFV.IsGood))
            {
                code = this.SendCommand(3, null);
            }

            dynVars = new float[]{this.iCurrent.Value, this.iPV.Value,this.iSV.Value, this.iTV.Value, this.iFV.Value };

            return code;
        }

        /// <summary>
        /// 写查询地址和回路电流电平模式命令(Command #6) 
        /// </summary>
        /// <param name="address">短帧地址</param>
        /// <param name="loopCurrentMode">回路电流电平模式命令</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WritePollingAddress(byte address, byte loopCurrentMode)
        {
            // A device with a universal revision below 6 gets a one-byte request holding only the
            // address. Revision 6 and later also receive the loop current mode byte.
            if ((int)this.IdentifierInfo.Universal_Rev < 6)      // 1：4.4以前的版本
            {
                return this.SendCommand(6, new byte[] { address });
            }
            else
            {
                return this.SendCommand(6, new byte[] { address, loopCurrentMode });
            }
        }

        public virtual byte PollingAddress
        {
            get
            {
                // Returns the address cached in the identifier, which Command6_ParseData updates;
                // the getter never queries the device.
                return this.IdentifierInfo.Polling_Address;
            }
            set
            {
                byte loopCurrentMode = 0;
                // Address 0 sends loop current mode 1, and any other address sends 0. For example,
                // setting 3 sends {3, 0} to a revision 7 device and {3} to a revision 5 device.
                // Any error is thrown as HartException.
                if (value == 0)
                    loopCurrentMode = (byte)1;
                else
                    loopCurrentMode = (byte)0;
                HartError error= this.WritePollingAddress(value, loopCurrentMode);
                
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);

            }
        }

        /// <summary>
        /// 读消息命令(Command #12) 
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadMessage(bool bForceToRead, out string message)
        {
            HartError code = null;

            // Command 12 is sent when forced or when the cached message is not Good. On error the
            // message becomes an empty string.
            if (bForceToRead || !this.iMessage.IsGood)
            {
                code = this.SendCommand(12, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iMessage = new HValueStatus<string>(string.Empty); 
    
            message = this.iMessage.Value;

            return code;
        }

        /// <summary>
        /// 消息
        /// </summary>
        public virtual string Message
        {
            get
            {
                string message;
                HartError error = this.ReadMessage(false, out message);
                if (HartError.IsNullOrNoError(error))
                    return message;
                else
                    throw new HartException(error);
            }
            set
            {
                // Writes through WriteMessage, whose command 17 response is decoded by the command
                // 12 parser.
                HartError error = this.WriteMessage(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读位号、描述符和日期命令(Command #13)
        /// </summary>
        /// <param name="tag">位号</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadTag(bool bForceToRead, out string tag)
        {
            HartError code = null;

            // Tag, descriptor and date all come from command 13, so reading any one of them
            // refreshes all three caches. On error the tag becomes an empty string.
            if (bForceToRead || !this.iTag.IsGood)
            {
                code = this.SendCommand(13, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iTag = new HValueStatus<string>(string.Empty); 
    
            tag = this.iTag.Value;

            return code;
        }

        /// <summary>
        /// 位号
        /// </summary>
        public virtual string Tag
        {
            get
            {
                string tag;
                HartError error = this.ReadTag(false, out tag);
                if (HartError.IsNullOrNoError(error))
                    return tag;
                else
                    throw new HartException(error);
            }
            set
            {
                // Writes with command 18, which also sends the currently cached descriptor and
                // date.
                HartError error = this.WriteTag(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }


        /// <summary>
        /// 读位号、描述符和日期命令(Command #13)
        /// </summary>
        /// <param name="des">描述符</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadDescriptor(bool bForceToRead, out string des)
        {

            HartError code = null;

            // On error the descriptor becomes an empty string. A successful command 13 also
            // refreshes the tag and date.
            if (bForceToRead || !this.iDescriptor.IsGood)
            {
                code = this.SendCommand(13, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iDescriptor = new HValueStatus<string>(string.Empty); 
    
            des = this.iDescriptor.Value;

            return code;
        }

        /// <summary>
        /// 描述符
        /// </summary>
        public virtual string Descriptor
        {
            get
            {
                string descriptor;
                HartError error = this.ReadDescriptor(false, out descriptor);
                if (HartError.IsNullOrNoError(error))
                    return descriptor;
                else
                    throw new HartException(error);
            }
            set
            {
                HartError error = this.WriteDescriptor(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }


        /// <summary>
        /// 读位号、描述符和日期命令(Command #13)
        /// </summary>
        /// <param name="date">日期</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadDate(bool bForceToRead, out DateTime date)
        {
            HartError code = null;

            if (bForceToRead || !this.iDate.IsGood)
            {
                code = this.SendCommand(13, null);
            }

            // On error the date resets to DateTime.MinValue.
            if (!HartError.IsNullOrNoError(code)) this._iDate = new HValueStatus<DateTime>(DateTime.MinValue); 
    
            date = this.iDate.Value;

            return code;
        }

        /// <summary>
        /// 日期
        /// </summary>
        public virtual DateTime Date
        {
            get
            {
                DateTime dt;
                HartError error = this.ReadDate(false, out dt);
                if (HartError.IsNullOrNoError(error))
                    return dt;
                else
                    throw new HartException(error);
            }
            set
            {
                // Writes with command 18, sending the cached tag and descriptor along with the new
                // date.
                HartError error = this.WriteDate(value);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读传感器信息命令(Command #14)
        /// </summary>
        /// <param name="sn">传感器序列号</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadSensorSN(bool bForceToRead, out uint sn)
        {
            HartError code = null;

            // Command 14 fills the serial number, sensor unit, both sensor limits and minimum span
            // together, so any of these readers refreshes all five. On error the serial resets to
            // 0.
            if (bForceToRead || !this.iSensor_SN.IsGood)
            {
                code = this.SendCommand(14, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iSensor_SN = new HValueStatus<uint>(0); 
    
            sn = this.iSensor_SN.Value;

            return code;
        }

        /// <summary>
        /// 传感器序列号
        /// </summary>
        public virtual uint SensorSN
        {
            get
            {
                uint sn;
                HartError error = this.ReadSensorSN(false, out sn);
                if (HartError.IsNullOrNoError(error))
                    return sn;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读传感器信息命令(Command #14)
        ///
        /// </summary>
        /// <param name="snsrUnitCode">传感器测量单位代码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadSensorUnitCode(bool bForceToRead, out byte snsrUnitCode)
        {
            HartError code = null;

            if (bForceToRead || !this.iSensor_Unit_Code.IsGood)
            {
                code = this.SendCommand(14, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iSensor_Unit_Code = new HValueStatus<byte>((byte)0); 
    
            snsrUnitCode = this.iSensor_Unit_Code.Value;

            return code;
        }

        /// <summary>
        /// 传感器单位
        /// </summary>
        public virtual string SensorUnit
        {
            get
            {
                byte unitCode;
                HartError error = this.ReadSensorUnitCode(false, out unitCode);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);

                // Unlike PVUnit, a sensor unit code with no HUnit entry gives an empty string
                // rather than the number.
                HUnit unit = HUnit.GetUnitByCode(unitCode);
                if (unit == null) return string.Empty;

                return unit.Name;
            }
        }

        /// <summary>
        /// 传感器单位
        /// </summary>
        public virtual byte SensorUnitCode
        {
            get
            {
                byte unitCode;
                HartError error = this.ReadSensorUnitCode(false, out unitCode);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
                else
                    return unitCode;
            }
        }


        /// <summary>
        /// 读传感器信息命令(Command #14)
        /// </summary>
        /// <param name="lower">传感器量程下限</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadSensorLowerLimit(bool bForceToRead, out float lower)
        {
            HartError code = null;

            // The lower limit is the float at bytes 8-11 of the command 14 response, placed after
            // the upper limit; it becomes NaN on error.
            if (bForceToRead || !this.iSensor_Lower_Limit.IsGood)
            {
                code = this.SendCommand(14, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iSensor_Lower_Limit = new HValueStatus<float>(float.NaN);
    
            lower = this.iSensor_Lower_Limit.Value;

            return code;
        }

        /// <summary>
        /// 传感器下限
        /// </summary>
        public virtual float SensorLowerLimit
        {
            get
            {
                float temp;
                HartError error = this.ReadSensorLowerLimit(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读传感器信息命令(Command #14)
        /// </summary>
        /// <param name="upper">传感器量程上限</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadSensorUpperLimit(bool bForceToRead, out float upper)
        {
            HartError code = null;

            // The upper limit is the float at bytes 4-7 of the command 14 response; it becomes NaN
            // on error.
            if (bForceToRead || !this.iSensor_Upper_Limit.IsGood)
            {
                code = this.SendCommand(14, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iSensor_Upper_Limit = new HValueStatus<float>(float.NaN); 
    
            upper = this.iSensor_Upper_Limit.Value;

            return code;
        }

        /// <summary>
        /// 传感器上限
        /// </summary>
        public virtual float SensorUpperLimit
        {
            get
            {
                float temp;
                HartError error = this.ReadSensorUpperLimit(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读传感器信息命令(Command #14)
        /// </summary>
        /// <param name="minSpan">传感器小量程</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadSensorMinSpan(bool bForceToRead, out float minSpan)
        {
            HartError code = null;

            // The minimum span is the float at bytes 12-15 of the command 14 response; it becomes
            // NaN on error.
            if (bForceToRead || !this.iSensor_Min_Span.IsGood)
            {
                code = this.SendCommand(14, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iSensor_Min_Span = new HValueStatus<float>(float.NaN); 
    
            minSpan = this.iSensor_Min_Span.Value;

            return code;
        }

        /// <summary>
        /// 最小量程
        /// </summary>
        public virtual float SensorMinSpan
        {
            get
            {
                float temp;
                HartError error = this.ReadSensorMinSpan(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }



        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="alarmCode">报警方向代码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadAlarmCode(bool bForceToRead, out byte alarmCode)
        {
            HartError code = null;

            // Command 15 fills alarm code, transfer function, range unit, URV, LRV, damping and
            // write protect together, so any reader of these refreshes all seven. On error the
            // alarm code resets to 0.
            if (bForceToRead || !this.iAlarm_Code.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iAlarm_Code = new HValueStatus<byte>((byte)0); 
    
            alarmCode = this.iAlarm_Code.Value;

            return code;
        }

        public virtual byte AlarmCode
        {
            get
            {
                byte code;
                HartError error = this.ReadAlarmCode(false, out code);
                if (HartError.IsNullOrNoError(error)) return code;
                else throw new HartException(error);
            }
        }

        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="transfuncCode">二次变换函数代码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadTransFunctionCode(bool bForceToRead, out byte transfuncCode)
        {
            HartError code = null;

            if (bForceToRead || !this.iTransfer_Function_Code.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iTransfer_Function_Code = new HValueStatus<byte>((byte)0); 
    
            transfuncCode = this.iTransfer_Function_Code.Value;

            return code;
        }

        /// <summary>
        /// 二次变换函数代码
        /// </summary>
        public virtual byte TransferFunctionCode
        {
            get
            {
                byte temp;
                HartError error = this.ReadTransFunctionCode(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="rangeUnitCode">量程单位代码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadRangeUnitCode(bool bForceToRead, out byte rangeUnitCode)
        {
            HartError code = null;

            // The range unit code is also set by commands 1 and 3, which copy the PV unit code. A
            // Good value here may therefore come from either source, and command 15 is not sent in
            // that case.
            if (bForceToRead || !this.iRange_Unit_Code.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iRange_Unit_Code = new HValueStatus<byte>((byte)0); 
    
            rangeUnitCode = this.iRange_Unit_Code.Value;

            return code;
        }

        /// <summary>
        /// 写保护代码
        /// </summary>
        public virtual byte WriteProtectCode
        {
            get
            {
                byte temp;
                HartError error = this.ReadWriteProtectCode(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="writeProtectCode">写保护代码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadWriteProtectCode(bool bForceToRead, out byte writeProtectCode)
        {
            HartError code = null;

            // The write-protect code is byte 15 of the command 15 response, and resets to 0 on
            // error.
            if (bForceToRead || !this.iWrite_Protect_Code.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iWrite_Protect_Code = new HValueStatus<byte>((byte)0); 
    
            writeProtectCode = this.iWrite_Protect_Code.Value;

            return code;
        }

        /// <summary>
        /// 量程单位
        /// </summary>
        public virtual string RangeUnit
        {
            get
            {
                byte unitCode;
                HartError error = this.ReadRangeUnitCode(false, out unitCode);
                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);

                // An unknown range unit code gives an empty string, the same as SensorUnit.
                HUnit unit = HUnit.GetUnitByCode(unitCode);
                if (unit != null)
                    return unit.Name;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="urv">量程上限</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadURV(bool bForceToRead, out float urv)
        {
            HartError code = null;

            // Also called by internalGetPVDecimal. On error URV becomes NaN.
            if (bForceToRead || !this.iURV.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iURV = new HValueStatus<float>(float.NaN); 
    
            urv = this.iURV.Value;

            return code;
        }

        /// <summary>
        /// 量程上限
        /// </summary>
        public virtual float URV
        {
            get
            {
                float temp;
                HartError error = this.ReadURV(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="lrv">量程下限</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadLRV(bool bForceToRead, out float lrv)
        {
            HartError code = null;

            // Also called by internalGetPVDecimal. On error LRV becomes NaN.
            if (bForceToRead || !this.iLRV.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iLRV = new HValueStatus<float>(float.NaN); 
    
            lrv = this.iLRV.Value;

            return code;
        }

        /// <summary>
        /// 量程下限
        /// </summary>
        public virtual float LRV
        {
            get
            {
                float temp;
                HartError error = this.ReadLRV(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 读输出信息命令(Command #15)
        /// </summary>
        /// <param name="damping">输出触发阻尼时间</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadDamping(bool bForceToRead, out float damping)
        {
            HartError code = null;

            // Damping is the float at bytes 11-14 of the command 15 response, and becomes NaN on
            // error.
            if (bForceToRead || !this.iDamping.IsGood)
            {
                code = this.SendCommand(15, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iDamping = new HValueStatus<float>(float.NaN); 
    
            damping = this.iDamping.Value;

            return code;
        }

        /// <summary>
        /// 阻尼时间
        /// </summary>
        public virtual float Damping
        {
            get
            {
                float temp;
                HartError error = this.ReadDamping(false, out temp);
                if (HartError.IsNullOrNoError(error))
                    return temp;
                else
                    throw new HartException(error);
            }
        }

        /// <summary>
        /// 阻尼时间
        /// </summary>
        public virtual string DampingAppendix
        {
            get
            {
                return "S";
            }
        }

        /// <summary>
        /// 读最终装配码命令(Command #16)
        /// </summary>
        /// <param name="finalAsmblyCode">最终装配码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadFinalAsmblyCode(bool bForceToRead, out uint finalAsmblyCode)
        {
            HartError code = null;

            // The final assembly number is read with command 16, and resets to 0 on error.
            if (bForceToRead || !this.iFinal_Asmbly_Code.IsGood)
            {
                code = this.SendCommand(16, null);
            }

            if (!HartError.IsNullOrNoError(code)) this._iFinal_Asmbly_Code = new HValueStatus<uint>(0); 
    
            finalAsmblyCode = this.iFinal_Asmbly_Code.Value;

            return code;
        }

        /// <summary>
        /// 设备的最终装配号(Final assembly Id)
        /// </summary>
        public virtual uint Final_Asmbly_Code
        {
            get
            {
                uint finalAsmblyCode;
                HartError error = this.ReadFinalAsmblyCode(false, out finalAsmblyCode);

                if (HartError.IsNullOrNoError(error))
                    return finalAsmblyCode;
                else
                    throw new HartException(error);

            }
            set
            {
                // Writes through command 19, whose response is decoded by the command 16 parser.
                HartError error = WriteFinalAssemblyNumber(value);

                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);

            }
        }


        /// <summary>
        /// 写消息命令(Command #17)
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WriteMessage(string message)
        {
            // The message cache is marked Bad before sending. On success, the command 17 response
            // passes through the command 12 parser, which stores the text and sets Good. The text
            // is packed for 32 characters by PackedASCII.Encode.
            this._iMessage.Status = HValueStatus.Bad;

            byte[] dat = PackedASCII.Encode(message, 32);
            return this.SendCommand(17, dat);
        }

        /// <summary>
        /// 写位号、描述符和日期命令(Command #18)
        /// </summary>
        /// <param name="tag">位号</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WriteTag(string tag)
        {
            // Command 18 writes tag, descriptor and date in one request, so the descriptor and
            // date sent are whatever the cache holds now. Reading them first keeps the device's
            // current values. Only the tag status is marked Bad here.
            this._iTag.Status = HValueStatus.Bad;

            byte[] tagb = PackedASCII.Encode(tag, 8);
            byte[] descriptorb = PackedASCII.Encode(this._iDescriptor.Value, 16);
            // The date bytes are day, month, then year minus 1900, matching what
            // Command13_ParseData reads back; 9 March 2021 becomes 9, 3, 121.
            byte[] dateb = new byte[] {
                (byte)this._iDate.Value.Day,
                (byte)this._iDate.Value.Month,
                (byte)(this._iDate.Value.Year - 1900)};

            // 合并
            byte[] data = new byte[tagb.Length + descriptorb.Length + dateb.Length];
            // The packed tag, the packed descriptor and the three date bytes are laid end to end
            // in that order.
            Array.Copy(tagb, data, tagb.Length);
            Array.Copy(descriptorb, 0, data, tagb.Length, descriptorb.Length);
            Array.Copy(dateb, 0, data, tagb.Length + descriptorb.Length, dateb.Length);

            return this.SendCommand(18, data);
        }

        /// <summary>
        /// 写位号、描述符和日期命令(Command #18)
        /// </summary>
        /// <param name="des">描述符</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WriteDescriptor(string des)
        {
            // Builds the same request as WriteTag, with the new descriptor and the cached tag and
            // date.
            this._iDescriptor.Status = HValueStatus.Bad;

            byte[] tagb = PackedASCII.Encode(this._iTag.Value, 8);
            byte[] descriptorb = PackedASCII.Encode(des, 16);
            byte[] dateb = new byte[] { 
                (byte)this._iDate.Value.Day, 
                (byte)this._iDate.Value.Month, 
                (byte)(this._iDate.Value.Year - 1900) };

            // 合并
            byte[] data = new byte[tagb.Length + descriptorb.Length + dateb.Length];
            Array.Copy(tagb, data, tagb.Length);
            Array.Copy(descriptorb, 0, data, tagb.Length, descriptorb.Length);
            Array.Copy(dateb, 0, data, tagb.Length + descriptorb.Length, dateb.Length);

            return this.SendCommand(18, data);
        }

        /// <summary>
        /// 写位号、描述符和日期命令(Command #18)
        /// </summary>
        /// <param name="date">日期</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WriteDate(DateTime date)
        {
            // Builds the same request with the given date and the cached tag and descriptor. Only
            // years 1900 to 2155 fit in the year byte, because the cast keeps the low eight bits
            // of the year minus 1900.
            this._iDate.Status = HValueStatus.Bad;

            byte[] tagb = PackedASCII.Encode(this._iTag.Value, 8);
            byte[] descriptorb = PackedASCII.Encode(this._iDescriptor.Value, 16);
            byte[] dateb = new byte[] { 
                (byte)date.Day, 
                (byte)date.Month, 
                (byte)(date.Year - 1900) };

            // 合并
            byte[] data = new byte[tagb.Length + descriptorb.Length + dateb.Length];
            Array.Copy(tagb, data, tagb.Length);
            Array.Copy(descriptorb, 0, data, tagb.Length, descriptorb.Length);
            Array.Copy(dateb, 0, data, tagb.Length + descriptorb.Length, dateb.Length);

            return this.SendCommand(18, data);
        }

        /// <summary>
        /// 写最终装配码命令(Command #19)
        /// </summary>
        /// <param name="finalAsmblyCode">最终装配码</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WriteFinalAssemblyNumber(uint finalAsmblyCode)
        {
            // The number goes out as three big-endian bytes, and bits above 24 are dropped. So
            // 0x123456 sends 0x12, 0x34, 0x56, and 0x01000000 sends three zeros.
            this._iFinal_Asmbly_Code.Status = HValueStatus.Bad;

            byte[] data = new byte[]{
                    (byte)(finalAsmblyCode >> 16), 
                    (byte)(finalAsmblyCode >> 8),
                    (byte)(finalAsmblyCode)};
            return this.SendCommand(19, data);
        }

        /// <summary>
        /// 读长位号命令(Command #20)
        /// </summary>
        /// <param name="longTag">长位号 32字节ISO-8859-1字符串</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadLongTag(bool bForceToRead, out string longTag)
        {
            HartError code = null;

            // Command 20 reads the long tag. On error the cache becomes 32 spaces.
            if (bForceToRead || !this.iLongTag.IsGood)
            {
                code = this.SendCommand(20, null);
            }

            if (!HartError.IsNullOrNoError(code))
            {
                System.Text.StringBuilder bad = new StringBuilder(32);
                bad.Append(' ', bad.Capacity);
                this._iLongTag = new HValueStatus<string>(bad.ToString()); 
            }
    
            longTag = this.iLongTag.Value;

            return code;
        }

        /// <summary>
        /// 长位号
        /// </summary>
        public virtual string LongTag
        {
            get
            {
                string longTag;
                HartError error = this.ReadLongTag(false, out longTag);
                if (HartError.IsNullOrNoError(error))
                    return longTag;
                else
                    throw new HartException(error);
            }
            set
            {
                // Writes through command 22, whose response is decoded by the command 20 parser.
                HartError error = this.WriteLongTag(value);

                if (!HartError.IsNullOrNoError(error))
                    throw new HartException(error);
            }
        }


        /// <summary>
        /// 写长位号命令(Command #22)
        /// </summary>
        /// <param name="longTag">长位号 32字节ISO-8859-1字符串</param>
        /// <returns>命令请求响应结果</returns>
        public HartError WriteLongTag(string longTag)
        {
            // The tag is padded with spaces or cut to 32 characters before encoding. So "FT-101"
            // goes out as those six characters followed by 26 spaces, and a null or empty tag goes
            // out as 32 spaces.
            this._iLongTag.Status = HValueStatus.Bad;

            System.Text.StringBuilder bad = new StringBuilder(32);
            bad.Append(' ', bad.Capacity);
            if (!string.IsNullOrEmpty(longTag))
            {
                int len = longTag.Length;
                for (int i = 0; i < bad.Capacity && i < len; i++)
                    bad[i] = longTag[i];
            }

            // ISO-8859-1 is preferred, with ASCII as the fallback, matching Command20_ParseData.
            Encoding enc = null;
            try
            {
                enc = Encoding.GetEncoding("iso-8859-1");
            }
            catch
            {
                enc = System.Text.Encoding.ASCII;
            }
            byte[] data = enc.GetBytes(bad.ToString());
            return this.SendCommand(22, data);
        }

        #endregion
        #region Burst Mode

        /// <summary>
        /// 读取突发状态，这两个参数可一起读取
        /// 
        /// <c>BurstModeCode</c> == 0, #9(读最多八个设备变量和状态)
        /// <c>BurstModeCode</c> == 1, #2(读变量的电流和百分比)
        /// <c>BurstModeCode</c> == 2, #1(读主变量)
        /// 
        ///  <c>BurstModeCode</c> == 128, ON，突发模式打开;
        ///  <c>BurstModeCode</c> == 0, NO,  突发模式关闭;
        /// </summary>
        /// <param name="burstModeCode">突发模式编码</param>
        /// <param name="burstCommand">突发命令</param>
        /// <returns>命令请求响应结果</returns>
        public HartError ReadBurstInfo(bool bForceToRead, out byte burstModeCode, out byte burstCommand)
        {

            HartError code = null;

            // 判断状态项
            if (bForceToRead || !this._iBurst_Mode_Code.IsGood || !this._iBurst_Command.IsGood)
            {
                // A burst frame is requested when forced or when either burst value is not Good.
                // On success the method returns whatever the caches hold, because it writes them
                // only on error.
                code = this.GetBurstFrame();
            }

            // On error both values fall back to mode 0 and command 1 and are marked Good, so later
            // reads use these defaults without sending another burst request.
            if (!HartError.IsNullOrNoError(code))
            {
                // Write back
                this.iBurst_Mode_Code = new HValueStatus<byte>((byte)0,HValueStatus.Good);
                this.iBurst_Command = new HValueStatus<byte>((byte)1,HValueStatus.Good);
            }

            burstModeCode = this.iBurst_Mode_Code.Value;
            burstCommand = this.iBurst_Command.Value;

            return code;
        }

        /// <summary>
        /// 突发模式
        /// </summary>
        public virtual byte BurstModeCode
        {
            get
            {
                byte burstCommand;
                byte burstModeCode;
                HartError error;
                // A Good cached code is returned directly. Otherwise a forced burst read runs, and
                // if the cache is still not Good, an error is thrown while a null error returns
                // the out value.
                if (!this.iBurst_Mode_Code.IsGood)
                {
                    error = this.ReadBurstInfo(true, out burstModeCode, out burstCommand);
                    if (!this.iBurst_Mode_Code.IsGood)
                    {
                        if (!HartError.IsNullOrNoError(error))
                            throw new HartException(error);

                        return burstModeCode;
                    }
                }

                return this.iBurst_Mode_Code.Value;
            }
        }

        /// <summary>
        /// 突发命令
        /// </summary>
        public virtual byte BurstCommand
        {
            get
            {
                byte burstModeCode;
                byte burstCommand;
                HartError error;
                // Uses the same logic as BurstModeCode, applied to the burst command.
                if (!this.iBurst_Command.IsGood)
                {
                    error = this.ReadBurstInfo(true, out burstModeCode, out burstCommand);
                    if (!this.iBurst_Command.IsGood)
                    {
                        if (!HartError.IsNullOrNoError(error))
                            throw new HartException(error);

                        return burstCommand;
                    }
                }

                return this.iBurst_Command.Value;
            }
        }

        
        /// <summary>
        /// Public read access to the burst command cache; the setter is internal, so code outside
        /// this assembly cannot replace the entry.
        /// </summary>
        public HValueStatus<byte> iBurst_Command
        {
            get
            {
                return this._iBurst_Command;
            }
            internal set
            {
                this._iBurst_Command = value;
            }
        }

        public HValueStatus<byte> iBurst_Mode_Code
        {
            get
            {
                return this._iBurst_Mode_Code;
            }
            internal set
            {
                this._iBurst_Mode_Code = value;
            }
        }
        #endregion
        #region Process Variable Properties
		/// <summary>
		/// The properties from here on expose each cache entry together with its status. The read
		/// methods check IsGood through them to decide whether a command has to be sent.
		/// </summary>
		public HValueStatus<byte> iPV_Unit_Code
        {
            get
            {
                return _iPV_Unit_Code;
            }
            protected set
            {
                _iPV_Unit_Code = value;
            }
        }

		public HValueStatus<byte> iSV_Unit_Code
        {
            get
            {
                return _iSV_Unit_Code;
            }
            protected set
            {
                _iSV_Unit_Code = value;
            }
        }

		public HValueStatus<byte> iTV_Unit_Code
        {
            get
            {
                return _iTV_Unit_Code;
            }
            protected set
            {
                _iTV_Unit_Code = value;
            }
        }

		public HValueStatus<byte> iFV_Unit_Code
        {
            get
            {
                return _iFV_Unit_Code;
            }
            protected set
            {
                _iFV_Unit_Code = value;
            }
        }


        /// <summary>
        /// 主变量
        /// </summary>
        public HValueStatus<float> iPV
        {
            get
            {
                return _iPV;
            }
            protected set
            {
                _iPV = value;
            }
        }

		/// <summary>
		/// Set through this property by internalGetPVDecimal, which resets the count to 4 before
		/// recomputing it.
		/// </summary>
		public HValueStatus<byte> iPVDecimal
        {
            get
            {
                return _iPVDecimal;
            }
            protected set
            {
                _iPVDecimal = value;
            }
        }

        /// <summary>
        /// 第二变量值
        /// </summary>
        public HValueStatus<float> iSV
        {
            get
            {
                return _iSV;
            }
            protected set
            {
                _iSV = value;
            }
        }

		public HValueStatus<float> iTV
        {
            get
            {
                return _iTV;
            }
            protected set
            {
                _iTV = value;
            }
        }

		public HValueStatus<float> iFV
        {
            get
            {
                return _iFV;
            }
            protected set
            {
                _iFV = value;
            }
        }

		public HValueStatus<float> iCurrent
        {
            get
            {
                return _iCurrent;
            }
            protected set
            {
                _iCurrent = value;
            }
        }

		public HValueStatus<float> iPercentOfRange
        {
            get
            {
                return _iPercentOfRange;
            }
            protected set
            {
                _iPercentOfRange = value;
            }
        }

		public HValueStatus<string> iMessage
        {
            get
            {
                return _iMessage;
            }
            protected set
            {
                _iMessage = value;
            }
        }

		public HValueStatus<string> iTag
        {
            get
            {
                return _iTag;
            }
            protected set
            {
                _iTag = value;
            }
        }

        /// <summary>
        /// 三个属性是同时读属性
        /// 描述符
        /// </summary>
		public HValueStatus<string> iDescriptor
        {
            get
            {
                return _iDescriptor;
            }
            // Unlike its neighbours, this setter is public, so outside code can replace the
            // descriptor cache that WriteTag and WriteDate send with command 18.
            set
            {
                _iDescriptor = value;
            }
        }

        /// <summary>
        /// 三个属性是同时读属性
        /// 日期
        /// </summary>
		public HValueStatus<DateTime> iDate
        {
            get
            {
                return _iDate;
            }
            protected set
            {
                _iDate = value;
            }
        }

		public HValueStatus<uint> iSensor_SN
        {
            get
            {
                return _iSensor_SN;
            }
            protected set
            {
                _iSensor_SN = value;
            }
        }

		public HValueStatus<byte> iSensor_Unit_Code
        {
            get
            {
                return _iSensor_Unit_Code;
            }
            protected set
            {
                _iSensor_Unit_Code = value;
            }
        }

		public HValueStatus<float> iSensor_Lower_Limit
        {
            get
            {
                return _iSensor_Lower_Limit;
            }
            protected set
            {
                _iSensor_Lower_Limit = value;
            }
        }

		public HValueStatus<float> iSensor_Upper_Limit
        {
            get
            {
                return _iSensor_Upper_Limit;
            }
            protected set
            {
                _iSensor_Upper_Limit = value;
            }
        }

		public HValueStatus<float> iSensor_Min_Span
        {
            get
            {
                return _iSensor_Min_Span;
            }
            protected set
            {
                _iSensor_Min_Span = value;
            }
        }

		public HValueStatus<byte> iAlarm_Code
        {
            get
            {
                return _iAlarm_Code;
            }
            protected set
            {
                _iAlarm_Code = value;
            }
        }

		public HValueStatus<byte> iTransfer_Function_Code
        {
            get
            {
                return _iTransfer_Function_Code;
            }
            protected set
            {
                _iTransfer_Function_Code = value;
            }
        }

		public HValueStatus<byte> iWrite_Protect_Code
        {
            get
            {
                return _iWrite_Protect_Code;
            }
            protected set
            {
                _iWrite_Protect_Code = value;
            }
        }

		public HValueStatus<byte> iRange_Unit_Code
        {
            get
            {
                return _iRange_Unit_Code;
            }
            protected set
            {
                _iRange_Unit_Code = value;
            }
        }

		/// <summary>
		/// Read by internalGetPVDecimal for the digit count of the upper range value.
		/// </summary>
		public HValueStatus<float> iURV
        {
            get
            {
                return _iURV;
            }
            protected set
            {
                _iURV = value;
            }
        }

		public HValueStatus<float> iLRV
        {
            get
            {
                return _iLRV;
            }
            protected set
            {
                _iLRV = value;
            }
        }

		public HValueStatus<float> iDamping
        {
            get
            {
                return _iDamping;
            }
            protected set
            {
                _iDamping = value;
            }
        }

		public HValueStatus<uint> iFinal_Asmbly_Code
        {
            get
            {
                return _iFinal_Asmbly_Code;
            }
            protected set
            {
                _iFinal_Asmbly_Code = value;
            }
        }

		/// <summary>
		/// The setter is protected; ReadLongTag and WriteLongTag change the value and status
		/// through the field directly.
		/// </summary>
		public HValueStatus<string> iLongTag
        {
            get
            {
                return _iLongTag;
            }
            protected set
            {
                _iLongTag = value;
            }
        }

		/// <summary>
		/// Get-only. The entry is filled by Command6_ParseData from the second byte of a command 6
		/// response.
		/// </summary>
		public HValueStatus<byte> iLoopCurrentMode
        {
            get
            {
                return _iLoopCurrentMode;
            }
        }
        #endregion
    }
}
