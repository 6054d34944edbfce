using System;
using System.Collections.Generic;
using System.Xml;

using BradaTia.Protocols;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Xml;
using BradaTia.FieldBus.Profibus.Commands;
using BradaTia.FieldBus.Profibus.Common;
using BradaTia.FieldBus.Profibus.Exceptions;

using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus.Devices
{
    /// <summary>
    /// Represents a PA device.
    /// </summary>
    public class Device: IDisposable
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class from the specified PA bus and device attributes.  
        /// </summary>
        /// <param name="address">Specifies the tation address of the device.</param>
        /// <param name="identNumber">Specifies the ident number of the device.</param>
        /// <param name="manId">Specifies the ma id value from the device's physical block.</param>
        /// <param name="deviceId">Specifies the device id value from the device's physical block.</param>

        public Device(PA pa, byte address, ushort identNumber, ushort manId, string deviceId)
        {
            // The bus object is kept so this device can send read, write and address commands and
            // keep the bus's ConnectingDevices table in step with Address.
            this.pa = pa;
            this.identNumber = identNumber;
            this.address = address;

            // manId and deviceId come in already read from the physical block, so they are marked
            // Good and need no bus read until a loaded description replaces these params.
            manIdParam.Value = manId;
            manIdParam.Status = ParamStatus.Good;

            deviceIdParam.Value = deviceId;
            deviceIdParam.Status = ParamStatus.Good;

            // The items let the numeric manufacturer id map to a name; a loaded description's own
            // enumerator param can later replace this one, keeping this value.
            manIdParam.Items = PIManufacturer.GetManufacturerItems();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases all resources used by the <see cref="Device"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Device()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources used by the <see cref="Device"/>.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (isDisposed)
                return;

            // The finalizer path only sets the flag; owned params and blocks are disposed only by
            // an explicit Dispose.
            if (disposing)
            {
                if (paramList != null)
                {
                    foreach (Param param in paramList)
                    {
                        if (param != null)
                            param.Dispose();
                    }
                    paramList.Clear();
                    paramList = null;
                }

                if (blockList != null)
                {
                    foreach (Block block in blockList)
                    {
                        if (block != null)
                            block.Dispose();
                    }
                    blockList.Clear();
                    blockList = null;
                }

                if (manIdParam != null)
                {
                    manIdParam.Dispose();
                    manIdParam = null;
                }

                if (deviceIdParam != null)
                {
                    deviceIdParam.Dispose();
                    deviceIdParam = null;
                }

                if (transducerBlockParam != null)
                {
                    transducerBlockParam.Dispose();
                    transducerBlockParam = null;
                }

                if (deviceDescription != null)
                {
                    deviceDescription = null;
                }
            }

            isDisposed = true;
        }

        #endregion

        #region Fields

        // Disposed flag
        private bool isDisposed = false;

        /// <summary>
        /// The PA bus object.
        /// </summary>
        private PA pa = null;

        /// <summary>
        /// The slave station address.
        /// </summary>

        private byte address = 0x7E;

        /// <summary>
        /// The device's ident number.
        /// </summary>
        private ushort identNumber;

        
        /// <summary>
        /// The manufacturer id param. This is a enumerator param containing 
        /// pairs of manufacturer names and ids; represents the physical block 
        /// "manufacturer id" property (0x0007/0x000A).
        /// </summary>
        private EnumeratorParam manIdParam = 
            new EnumeratorParam(
                "PHYS_DEVICE_MAN_ID", 
                 null,
                 2,
                 StoreClass.S, 
                 false, 
                 new RelAddressing(new Block("PB", BlockType.Physical, 1), 0x000A)
                );

        /// <summary>
        /// The device id param. This is a string param containing the 
        /// physical block "device id" property (0x0007/0x000B).
        /// </summary>
        private StringParam deviceIdParam = 
            new StringParam("PHYS_DEVICE_ID", 
                 null,
                 16,
                 StoreClass.S, 
                 false, 
                 new RelAddressing(new Block("PB", BlockType.Physical, 1), 0x000B)
                );

        /// <summary>
        /// The first transducer block param. This is a struct param; 
        /// represents the device's first transducer block with 
        /// index/offset (0x005/0x0000). Its size must be 20. 
        /// </summary>
        private StructParam transducerBlockParam = 
            new StructParam("TRANS1_BLOCK", 
                 null,
                 0,
                 StoreClass.S, 
                 false,
                 new RelAddressing(new Block("TB1", BlockType.Transducer, 1), 0x0000)
                );

        /// <summary>
        /// The device description.
        /// </summary>
        private XmlDocument deviceDescription = null;

        /// <summary>
        /// The params list.
        /// </summary>

        private List<Param> paramList = new List<Param>(128);

        /// <summary>
        /// The blocks list.
        /// </summary>
        private List<Block> blockList = new List<Block>();

        /// <summary>
        /// The synchronization object.
        /// </summary>
        private Object synObject = new Object();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ident number.
        /// </summary>
        /// <value>The ident number.</value>
        public ushort IdentNumber
        {
            get
            {
                return identNumber;
            }
        }

        /// <summary>
        /// Gets or sets the station address.
        /// </summary>
        /// <value>The station address.</value>
        public byte Address
        {
            get
            {
                return address;
            }
            set
            {
                // The bus write comes first. The field and the ConnectingDevices table change only
                // when it succeeds; otherwise a PAException is thrown and the old address stays.
                PAError error = WriteAddressParam(value) ;

                if (PAError.IsNullOrNoError(error))
                {
                    // The old slot is cleared before the new one is set, so the device is
                    // registered under a single address; when value equals the current address the
                    // slot ends up holding this device.
                    pa.ConnectingDevices[address] = null;
                    address = value;
                    pa.ConnectingDevices[value] = this;
                }
                else
                    throw new PAException(error);
            }
        }

        /// <summary>
        /// Gets the manufacturer id parameter.
        /// </summary>
        /// <value>The manufacturer id parameter.</value>
        public EnumeratorParam ManIdParam
        {
            get
            {
                return manIdParam;
            }
        }

        /// <summary>
        /// Gets the device id parameter.
        /// </summary>
        /// <value>The device id parameter.</value>
        public StringParam DeviceIdParam
        {
            get
            {
                return deviceIdParam;
            }
        }

        /// <summary>
        /// Gets the transducer block class.
        /// </summary>
        /// <value>The transducer block class.</value>
        public UInt16 TBClass
        {
            get
            {
                // The field default has size 0, so until a description supplies a 20-byte struct
                // this returns 0x7F7F without touching the bus.
                if ( transducerBlockParam != null && 
                    transducerBlockParam.Name != null &&                     
                    transducerBlockParam.Size == 20)
                {
                    // A read error is not passed on; the IsGood check below decides the result.
                    if (!transducerBlockParam.IsGood)
                    {
                        PAError error = ReadParam(transducerBlockParam);
                    }

                    if (transducerBlockParam.IsGood)
                    {
                        int offset = 0;

                        byte[] buffer = transducerBlockParam.ToBigEndianBytes();
                        // Bytes 2 and 3 of the 20-byte struct form the class, big endian: 0x01 and
                        // 0x05 give 0x0105. A buffer of any other length yields 0x7F7F.
                        if (buffer != null && buffer.Length == transducerBlockParam.Size)
                            return (UInt16)((int)buffer[offset + 2] << 8 | (int)buffer[offset + 3]);
                        else
                            return 0x7F7F;
                    }
                    else
                        return 0x7F7F;
                }
                else
                    return 0x7F7F;
            }
        }

        /// <summary>
        /// Gets the device description.
        /// </summary>
        /// <value>The device description.</value>
        public XmlDocument DeviceDescription
        {
            get
            {
                return deviceDescription;
            }
        }

        /// <summary>
        /// Gets the device's param list.
        /// </summary>
        /// <value>The param list.</value>
        public List<Param> ParamList
        {
            get
            {
                return paramList;
            }
        }

        /// <summary>
        /// Gets the device's block list.
        /// </summary>
        /// <value>The block list.</value>
        internal List<Block> BlockList
        {
            get
            {
                return blockList;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Device"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="Device"/>.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0:d3}:{1:X2}:{2:D}:{3}", 
                                 address, 
                                 identNumber, 
                                 manIdParam.ToString(), 
                                 deviceIdParam.ToString()
                                );
        }

        #endregion

        #region Device Description 

        /// <summary>
        /// Loads the device description using the ident number.
        /// </summary>
        /// <returns>
        /// <c>true</c> if device description is loaded successfully, 
        /// <c>false</c> otherwise.
        /// </returns>
        /// 
        public bool LoadDeviceDescription()
        {
            return LoadDeviceDescription(true, IdentNumber);
        }

        /// <summary>
        /// Loads the device description using the ident nummber 
        /// of the default device.
        /// </summary>
        ///  <returns>
        /// <c>true</c> if device description is loaded successfully, 
        /// <c>false</c> otherwise.
        /// </returns>
        /// 
        public bool LoadDefaultDeviceDescription()
        {
            // Uses a fixed ident number instead of IdentNumber, so the loaded blocks and params
            // come from that description, not from this device's own.
            return LoadDeviceDescription(true, (ushort)0x9700);
        }

        /// <summary>
        /// Loads the device description using the ident nummber.
        /// </summary>
        /// 
        /// <param name = "bReload">Need to load if the device description 
        /// has been loaded or not.</param>
        ///  <returns>
        /// <c>true</c> if device description is loaded successfully, 
        /// <c>false</c> otherwise.
        /// </returns>
        /// 
        public bool LoadDeviceDescription(bool bReload)
        {
            return LoadDeviceDescription(bReload, identNumber);
        }

        /// <summary>
        /// Loads the device description using the ident nummber.
        /// </summary>
        /// 
        /// <param name = "bReload">Need to load if the device description 
        /// has been loaded or not.</param>
        ///  <returns>
        /// <c>true</c> if device description is loaded successfully, 
        /// <c>false</c> otherwise.
        /// </returns>
        /// 
        private bool LoadDeviceDescription(bool bReload, ushort identNumber)
        {
            // With bReload false an existing description is kept and nothing is cleared.
            if (deviceDescription != null && !bReload)
                return true;

            // Old blocks and params are disposed before loading, so any failure below leaves the
            // lists empty or partly filled and DeviceDescription null. Lists set to null by
            // Dispose are recreated.
            if (blockList != null)
            {
                foreach (Block block in blockList)
                {
                    if (block != null)
                        block.Dispose();
                }
                blockList.Clear();
            }
            else 
                blockList = new List<Block>();

            if (paramList != null)
            {
                foreach (Param param in paramList)
                {
                    if (param != null)
                        param.Dispose();
                }
                paramList.Clear();
            }
            else 
                paramList = new List<Param>(128);

            deviceDescription = null;

            // A null document means no description was found for this ident number.
            XmlDocument document = XmlDevice.GetXMLDeviceDescription(0, identNumber, 0);
            if (document == null)
                return false;

            List<XmlBlock> xmlBlocks = XmlDevice.GetBlocks(document);
            if (xmlBlocks == null)
                return false;

            // Blocks are parsed before params because XmlParam.Parse resolves each param's block
            // against blockList; entries that fail to parse are skipped.
            foreach (XmlBlock xmlBlock in xmlBlocks)
            {
                Block block = XmlBlock.Parse(xmlBlock);
                if (block != null)
                {
                    blockList.Add(block);
                }
            }

            List<XmlParam> xmlParams = XmlDevice.GetParams(document);
            if (xmlParams == null)
                return false;

            foreach (XmlParam xmlParam in xmlParams)
            {
                Param param = XmlParam.Parse(xmlParam, blockList);
                if (param != null)
                    paramList.Add(param);
            }

            // Unit relations are resolved against the full paramList, so they must come after
            // every param is parsed.
            List<XmlUnitRelation> unitRelations = XmlDevice.GetUnitRelations(document);
            if (unitRelations == null)
                return false;

            foreach (XmlUnitRelation unitRelation in unitRelations)
            {
                XmlUnitRelation.Parse(unitRelation, paramList);
            }

            // Enumerator items are related only after every param exists, so an item can refer to
            // a param defined later in the description.
            foreach (Param param in paramList)
            {
                if (param == null)
                    continue;

                // EnumeratorItem的Data属性可能是数字，也可能是Param对象
                // 通过下列方法将数字关联到Param对象
                if (param is EnumeratorParam)
                    RelateEnumeratorParamValues(param);
                else if (param is StructParam)
                {
                    StructParam structParam = param as StructParam;

                    foreach (Param innerParam in structParam.Value)
                    {
                        if (innerParam is EnumeratorParam)
                            RelateEnumeratorParamValues(innerParam);
                    }
                }
            }

            // Assigned only after every section is parsed, so a non-null DeviceDescription means a
            // complete load.
            deviceDescription = document;

            // 重新读取物理设备描述文件定义的系统基本参数
            // 生产厂家，设备类型，TBClass
            Param manId = Param.Find(paramList, manIdParam.Name);

            // Falls back to the address, so a description that names the param differently still
            // replaces the built-in one.
            if (manId == null)
                manId = Param.Find(paramList, manIdParam.Address);

            // The description's param replaces the built-in one only when the types match; the
            // value and status set at construction are carried over, so no bus read is needed.
            if (manId != null && manId.GetParamTypeCode() == ParamTypeCode.Enumerator)
            {
                uint manIdValue = manIdParam.Value;
                ParamStatus status = manIdParam.Status;
                manIdParam = manId as EnumeratorParam;
                manIdParam.Value = manIdValue;
                manIdParam.Status = status;
            }

            Param deviceId = Param.Find(paramList, deviceIdParam.Name);

            if (deviceId == null)
                deviceId = Param.Find(paramList, deviceIdParam.Address);

            if (deviceId != null && deviceId.GetParamTypeCode() == ParamTypeCode.String)
            {
                string deviceIdValue = deviceIdParam.Value;
                ParamStatus status = deviceIdParam.Status;
                deviceIdParam = deviceId as StringParam;
                deviceIdParam.Value = deviceIdValue;
                deviceIdParam.Status = status;
            }

            Param transducerBlock = Param.Find(paramList, transducerBlockParam.Name);

            if (transducerBlock == null)
                transducerBlock = Param.Find(paramList, transducerBlockParam.Address);

            // Unlike the two params above, no value is carried over; TBClass reads it from the bus
            // while it is not Good.
            if (transducerBlock != null && transducerBlock.GetParamTypeCode() == ParamTypeCode.Struct)
                transducerBlockParam = transducerBlock as StructParam;

            return true;
        }

        /// <summary>
        /// Relates the value of the enumerator param.
        /// </summary>
        /// <param name="param">Param.</param>
        private void RelateEnumeratorParamValues(Param param)
        {
            if (param == null || !(param is EnumeratorParam))
                return;

            EnumeratorParam enumParam = param as EnumeratorParam;
            // An enumerator with no items has nothing to relate.
            if (enumParam.Items.Count == 0)
                return;

            foreach ( KeyValuePair<uint, EnumeratorParam.EnumeratorItem> item in enumParam.Items)
            {
                if (item.Value.Data == null || 
                    !(item.Value.Data is Param) )
                    continue;

                Param refParam = item.Value.Data as Param;

                // Matching is by name only; an item whose name has no match in paramList keeps its
                // placeholder.
                Param paramRelate = Param.Find(paramList, refParam.Name);

                if (paramRelate == null)
                    continue;

                EnumeratorParam.EnumeratorItem _item = item.Value;
                _item.Data = paramRelate;
            }
        }

        #endregion

        #region Params

        public static Param FindParam(string paramName, Device device)
        {
            if (device == null)
                return null;

            return device.FindParam(paramName);
        }


        /// <summary>
        /// Finds the param with the specified param name.
        /// </summary>
        /// <returns>Param.</returns>
        /// <param name="paramName">Param name.</param>
        public Param FindParam(string paramName)
        {
            if (string.IsNullOrEmpty(paramName) || ParamList == null || ParamList.Count == 0)
                return null;

            return Param.Find(paramList, paramName);
        }

        /// <summary>
        /// Reads the given param.
        /// </summary>
        /// <returns>The error of the read, if any.</returns>
        public PAError ReadParam(Param param)
        {
            // One lock per device serializes reads, writes and address changes, so only one of
            // them is in progress for this device at a time.
            lock (synObject)
            {
                // A missing DataLink fails even property-addressed params, which never use the
                // bus.
                if (param == null || pa == null || pa.DataLink == null)
                    return PAError.ArgumentNullError;

                PAError error = null;

                Param refParam = (Param)param;
                // A struct member is read through its parent, so the whole struct is fetched.
                if (param.Parent != null && param.Parent is StructParam)
                    refParam = (StructParam)param.Parent;

                // Reset before reading, so a failed read does not leave an old Good status behind.
                refParam.Status = ParamStatus.Initial;

                if (refParam.Address is PropertyAddressing)
                {
                    try
                    {

                        PropertyAddressing propertyAddressing = refParam.Address as PropertyAddressing;

                        if (propertyAddressing == null || 
                            propertyAddressing.Property == null)
                            return PAError.ArgumentNullError;

                        // Property-addressed params take their value from a property of this
                        // Device by reflection instead of from the bus.
                        Object value = propertyAddressing.Property.GetValue(this, null);

                        if (refParam.SetValue(value))
                            refParam.Status = ParamStatus.Good;
                    }
                    catch
                    {
                        // Any exception, from the getter or from SetValue, becomes
                        // ParamParseError, and the status stays Initial.
                        error = PAError.ParamParseError;
                    }
                }
                else
                {
                    ReadParamPACommand apCommand = ReadParamPACommand.GetInstance(refParam);

                    error = pa.DataLink.Send(apCommand, 3);
                }

                return error;
            }
        }

        /// <summary>
        /// Writes the param with the specified data.
        /// </summary>
        /// <returns>The error of the write, if any.</returns>
        /// <param name="param">Param.</param>
        /// <param name="data">Data.</param>
        public PAError WriteParam(Param param, Object data)
        {
            lock (synObject)
            { 
                if (param == null || pa == null || pa.DataLink == null)
                    return PAError.ArgumentNullError;

                Param refParam = param;
                PAError error = null;

                if (refParam.Address is PropertyAddressing)
                {
                    PropertyAddressing propertyAddressing =
                        refParam.Address as PropertyAddressing;
                    try
                    {
                        if (propertyAddressing == null || 
                            propertyAddressing.Property == null)
                            return PAError.ArgumentNullError;

                        // SetValue converts data to the param's type; the converted value, not the
                        // raw data, goes to the property. When SetValue returns false nothing is
                        // written and no error is returned.
                        if (refParam.SetValue(data))
                        {
                            Object paramData = refParam.GetValue();
                            refParam.Status = ParamStatus.Good;

                            propertyAddressing.Property.SetValue(this, 
                                                                 paramData, 
                                                                 null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Restores the param from the property's current value so both agree after
                        // a failed write; a PAException, which reflection wraps, keeps its own error.
                        if (ex is System.Reflection.TargetInvocationException)
                            ex = ex.InnerException;
                        Object previousData = 
                            propertyAddressing.Property.GetValue(this, null);

                        refParam.SetValue(previousData);                                             

                        if (ex is PAException)
                            error = (ex as PAException).Error;
                        else
                            error = PAError.ParamParseError;
                    }
                }
                else
                {
                    // A struct member is not written alone: its bytes are merged into the parent's
                    // encoding and the whole struct is sent to the parent's address.
                    byte[] buffer = param.ToBigEndianBytes(data);
                    // Data the param cannot encode is not sent as an empty write.
                    if (buffer == null)
                        return PAError.ParamParseError;
                    byte[] bufferStruct = buffer;

                    if (param.Parent != null)
                    {
                        if (param.Parent is StructParam)
                        {
                            StructParam structParam = (StructParam)param.Parent;
                            refParam = structParam;
                            bufferStruct = structParam.ToBigEndianBytes(param, buffer);
                        }
                    }

                    // The target and every related param are marked Initial so their next read
                    // fetches fresh values.
                    refParam.Status = ParamStatus.Initial;

                    if (param.Relations != null)
                    {
                        foreach (Param relation in param.Relations)
                        {
                            relation.Status = ParamStatus.Initial;
                        }
                    }

                    WriteParamPACommand awCommand = WriteParamPACommand.GetInstance(refParam, bufferStruct);

                    error = pa.DataLink.Send(awCommand, 5);

                    // Runs only after a successful bus write, with the raw data as argument;
                    // property-addressed params never trigger it.
                    if (PAError.IsNullOrNoError(error) && refParam.DoAfterWrite != null)
                        refParam.DoAfterWrite.Invoke(this, new Object[] { data });
                }
                return error;
            }
        }                    

        public PAError WriteAddressParam(byte address)
        {
            lock (synObject)
            {
                // Only sends the command; the Address setter updates the field and the
                // ConnectingDevices table.
                AddressPACommand apCommand = AddressPACommand.GetInstance(address, this);

                return pa.DataLink.Send(apCommand, 15);
            }
        }

        public string TimeSecond
        {
            get
            {
                return "S";
            }
        }

        public void DoAfterFactoryResetWrite(Object data)
        {
            try
            {
                // Every param is set to Initial so values changed by the reset are read again.
                // Exceptions are swallowed, so after Dispose, when paramList is null, this does
                // nothing.
                foreach (Param param in paramList)
                {
                    if (param == null)
                        continue;

                    param.Status = ParamStatus.Initial;
                }
            }
            catch
            {
            }
        }


        #endregion
    }
}
