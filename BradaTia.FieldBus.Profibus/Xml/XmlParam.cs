/*
 * Turns parameter definitions in XML into Param objects. XmlParam wraps one XmlNode, and its
 * properties read attributes on each access, falling back to null, 0, -1 or a default enum value
 * when an attribute is missing or unreadable. The static Parse combines these. It picks the
 * concrete Param type from "type" and builds an addressing from block, slot, index or property. It
 * then calls a fixed public constructor by reflection and fills in type-specific data: child
 * members for structs, items for enumerators, and range and format for numbers. The caller must
 * attach ChildParamList before Size or a struct Parse runs. Any exception inside Parse yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus.Xml
{
    #region class XmlParam

    /// <summary>
    /// Thin view over one XmlNode; nothing is cached, so every property re-reads the node when
    /// accessed.
    /// </summary>
    internal class XmlParam
    {
        private XmlNode node = null;
        /// <summary>
        /// 可以有若干个child
        /// 
        /// </summary>
        private List<XmlParam> childParamList = null;
        public XmlNode Node
        {
            get { return node; }
        }
        /// <summary>
        /// Set from outside; Size sums these children when no "size" attribute exists, and Parse
        /// iterates them for struct nodes.
        /// </summary>
        public List<XmlParam> ChildParamList
        {
            get {return childParamList;}
            set {childParamList = value;}
        }

        public XmlParam(XmlNode node)
        {
            this.node = node;
        }
        #region XmlProperties
        /// <summary>
        /// Null when the attribute is missing; Label, DisplayFormat, MinString, MaxString,
        /// BlockName and PropertyName follow the same pattern.
        /// </summary>
        public string Name
        {
            get
            {
                XmlAttribute property = node.Attributes["name"];
                if (property == null) return null;
                else return property.Value;
            }
        }
        public string Label
        {
            get
            {
                XmlAttribute property = node.Attributes["label"];
                if (property == null) return null;
                else return property.Value;
            }
        }
        /// <summary>
        /// Matches the trimmed, lowercased "type" text against known names, with aliases such as
        /// "bool"/"boolean", "int"/"int32" and "byte"/"uint8". An unknown or missing type gives
        /// null, and Parse then returns null.
        /// </summary>
        public Type ParamType
        {
            get
            {
                XmlAttribute property = node.Attributes["type"];
                if (property != null && property.Value != null)
                {
                    switch (property.Value.ToLower().Trim())
                    {
                        case "string": return typeof(StringParam);
                        case "bool":
                        case "boolean": return typeof(BooleanParam);
                        case "float": return typeof(FloatParam);
                        case "int8":
                        case "sbyte": return typeof(Int8Param);
                        case "int16": return typeof(Int16Param);
                        case "int":
                        case "int32": return typeof(Int32Param);
                        case "uint8":
                        case "byte": return typeof(UInt8Param);
                        case "uint16": return typeof(UInt16Param);
                        case "uint32": return typeof(UInt32Param);
                        case "octetstring": return typeof(OctetStringParam);
                        case "enumerator": return typeof(EnumeratorParam);
                        case "struct": return typeof(StructParam);
                        default: return null;
                    }
                }
                else return null;
            }
        }
        public string DisplayFormat
        {
            get
            {
                XmlAttribute property = node.Attributes["format"];
                if (property == null) return null;
                else return property.Value;
            }
        }
        /// <summary>
        /// An explicit "size" wins. Text that is not a valid ushort, such as "-1" or "70000", gives
        /// 0.
        /// </summary>
        public ushort Size
        {
            get
            {
                XmlAttribute property = node.Attributes["size"];
                if (property != null && property.Value != null)
                {
                    try
                    {
                        return ushort.Parse(property.Value);
                    }
                    catch
                    {
                        return 0;
                    }
                }
                else
                {
                    // Without "size", the result is the total Size of the children that parse. For
                    // example, children that parse to sizes 2 and 4 give 6, and a child that
                    // parses to null adds nothing.
                    if (childParamList != null && childParamList.Count > 0)
                    {
                        ushort bufferSize = 0;
                        Param param = null;
                        foreach(XmlParam prm in childParamList)
                        {
                            // Children are parsed with no block list, only to read their sizes;
                            // the Param objects built here are discarded.
                            param = Parse(prm, null);
                            if (param != null) bufferSize += param.Size;
                        }
                        return bufferSize;
                    }
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns 1 if the lowercased text contains 'w' anywhere, so "rw" and "W" both give 1 and
        /// "r" gives 0. Parse turns 1 into true for the constructor's bool argument.
        /// </summary>
        public byte Access 
        {
            get
            {
                XmlAttribute property = node.Attributes["access"];
                if (property != null && property.Value != null)
                {
                    if (property.Value.ToLower().IndexOf('w') >= 0) return 1;
                    else return 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// The name is matched case-insensitively, and Enum.Parse also accepts numeric text. A
        /// missing or invalid value falls back to StoreClass.N.
        /// </summary>
        public StoreClass Storage
        {
            get
            {
                XmlAttribute property = node.Attributes["store"];
                if (property != null && property.Value != null)
                {
                    try
                    {
                        StoreClass sc = (StoreClass)Enum.Parse(typeof(StoreClass), property.Value, true);
                        return sc;
                    }
                    catch (Exception ex)
                    {
                        return StoreClass.N;
                    }
                }
                else
                {
                    return StoreClass.N;
                }
            }
        }
        public string MinString
        {
            get
            {
                XmlAttribute property = node.Attributes["min"];
                if (property != null)
                {
                    return property.Value;
                }
                return null;
            }
        }
        public string MaxString
        {
            get
            {
                XmlAttribute property = node.Attributes["max"];
                if (property != null)
                {
                    return property.Value;
                }
                return null;
            }
        }
        /// <summary>
        /// Builds the value-to-item map from ITEM nodes. A node needs a "value" and either a
        /// "label" or a non-empty "name"; otherwise it is skipped silently. Null input gives null,
        /// and an empty list gives an empty map.
        /// </summary>
        public static Dictionary<uint, EnumeratorParam.EnumeratorItem> ParseItems(XmlNodeList nodeList)
        {
            if (nodeList == null) return null;
            bool newReadWrite = true;
            Dictionary<uint, EnumeratorParam.EnumeratorItem> results =
                new Dictionary<uint, EnumeratorParam.EnumeratorItem>(nodeList.Count);

            XmlAttribute property_value, property_label, property_name, property_rw;
            string value_string; uint value;
            Param item_param;
            foreach (XmlNode node in nodeList)
            {
                property_value = node.Attributes["value"];
                property_label = node.Attributes["label"];
                property_name = node.Attributes["name"];
                property_rw = node.Attributes["readonly"];
                if (property_value != null && property_value.Value != null &&
                    (property_label != null || property_name != null))
                {
                    try
                    {
                        // The text is trimmed and lowercased first. A "0x" prefix selects base 16,
                        // for example "0x1F" becomes "0x1f" and then 31; anything else is read as
                        // decimal.
                        value_string = property_value.Value.Trim().ToLower();
                        value = 0;
                        if (value_string.StartsWith("0x")) value = Convert.ToUInt32(value_string, 16);
                        else value = Convert.ToUInt32(value_string, 10);
                        // The readonly attribute set to "true" or "yes" (in any case) marks the
                        // item as not writable; any other value or no attribute leaves it
                        // writable.
                        if (property_rw != null && property_rw.Value != null &&
                            ("true".Equals(property_rw.Value, StringComparison.OrdinalIgnoreCase) ||
                             "yes".Equals(property_rw.Value, StringComparison.OrdinalIgnoreCase))) newReadWrite = false;
                        else newReadWrite = true;

                        // A label takes priority. A name alone gets a placeholder StringParam with
                        // size 0, no addressing and storage N.
                        if (property_label != null)
                        {
                            // Dictionary.Add throws on a repeated value, for example two items
                            // whose values are "16" and "0x10".
                            results.Add(value, new EnumeratorParam.EnumeratorItem(value, property_label.Value, newReadWrite));
                        }
                        else if(property_name != null && !string.IsNullOrEmpty(property_name.Value))
                        {
                            item_param = new StringParam(property_name.Value, null, 0,
                                StoreClass.N, false, null);
                            results.Add(value, new EnumeratorParam.EnumeratorItem(value, item_param, newReadWrite));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Conversion and duplicate-key errors propagate to the caller; when this
                        // runs through Parse, its catch turns them into a null result.
                        throw ex;
                    }
                }
            }
            return results;
        }
        public Dictionary<uint, EnumeratorParam.EnumeratorItem> Items
        {
            get
            {
                XmlNodeList nodeList = node.SelectNodes("ITEMS/ITEM");
                return ParseItems(nodeList);
            }
        }
        /// <summary>
        /// Reads "default" on the ITEMS child as decimal only. Hex text, bad text or a missing
        /// attribute gives 0.
        /// </summary>
        public uint Items_DefaultValue
        {
            get
            {
                XmlNode node_items = node.SelectSingleNode("ITEMS");
                if (node_items == null) return 0;
                XmlAttribute property_def = node_items.Attributes["default"];
                if (property_def != null)
                {
                    try
                    {
                        return uint.Parse(property_def.Value);
                    }
                    catch
                    {
                        return 0;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Case-insensitive name of a MatchMode. A missing ITEMS node, a missing attribute or an
        /// unknown name all give MatchMode.Value.
        /// </summary>
        public EnumeratorParam.MatchMode Items_Match
        {
            get
            {
                XmlNode node_items = node.SelectSingleNode("ITEMS");
                if (node_items == null) return EnumeratorParam.MatchMode.Value;
                XmlAttribute property_match = node_items.Attributes["match"];
                if (property_match != null && property_match.Value != null)
                {
                    try
                    {
                        EnumeratorParam.MatchMode mm = (EnumeratorParam.MatchMode)Enum.Parse(typeof(
                            EnumeratorParam.MatchMode), property_match.Value, true);
                        return mm;
                    }
                    catch
                    {
                        return EnumeratorParam.MatchMode.Value;
                    }
                }
                else return EnumeratorParam.MatchMode.Value;
            }
        }
        public string BlockName
        {
            get
            {
                XmlAttribute property = node.Attributes["block"];
                if (property != null)
                {
                    return property.Value;
                }
                return null;
            }
        }
        /// <summary>
        /// Slot and Index both use -1 to mean "not given", and also for text that does not parse;
        /// Parse checks for that value.
        /// </summary>
        public int Slot
        {
            get
            {
                XmlAttribute property = node.Attributes["slot"];
                if (property != null && property.Value != null)
                {
                    try
                    {
                        return int.Parse(property.Value);
                    }
                    catch (Exception ex)
                    {
                        return -1;
                    }
                }
                else return -1;
            }
        }
        public int Index
        {
            get
            {
                XmlAttribute property = node.Attributes["index"];
                if (property != null && property.Value != null)
                {
                    try
                    {
                        return int.Parse(property.Value);
                    }
                    catch (Exception ex)
                    {
                        return -1;
                    }
                }
                else return -1;
            }
        }
        public string PropertyName
        {
            get
            {
                XmlAttribute property = node.Attributes["property"];
                if (property != null)
                {
                    return property.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the name from the "after" attribute of a child WRITE element. Parse looks it up as
        /// a method with a single object parameter on the device type.
        /// </summary>
        public string DoAfterWriteMethodName
        {
            get
            {
                XmlNode node_write = node.SelectSingleNode("WRITE");
                if (node_write == null) return null;
                XmlAttribute property_after = node_write.Attributes["after"];
                if (property_after != null)
                {
                    return property_after.Value;
                }
                return null;
            }
        }

        #endregion


        /// <summary>
        /// Builds one Param with its addressing. The addressing stays null when no rule below
        /// applies; the Param is still created.
        /// </summary>
        public static Param Parse(XmlParam xmlParam, List<Block> blockList)
        {
            if (xmlParam == null) return null;
            Type paramType = xmlParam.ParamType;
            if ( paramType == null) return null;

            try
            {
                Addressing addressing = null;
                #region 处理Param的Addressing
                string blockName = xmlParam.BlockName;
                int index = xmlParam.Index;
                // Addressing is chosen in this order. A non-empty block name gives a relative
                // addressing inside the found block. Otherwise, a missing slot means property
                // addressing. A slot together with an index gives absolute addressing. A slot
                // without an index gives none.
                if (string.IsNullOrEmpty(blockName))
                {
                    int slotIndex = xmlParam.Slot;
                    // 如果没有BlockName属性则是Slot + Index或者属性
                    if (slotIndex == -1)
                    {
                        // 如果Slot是Unset的，就一定会有Property属性
                        string propName = xmlParam.PropertyName;
                        if(propName != null)
                        {
                            // 通过反射获取Param关联属性的类型
                            Type t = XmlDevice.GetDeviceType(xmlParam.Node.OwnerDocument);
                            PropertyInfo prop = t.GetProperty(propName);
                            
                            // Property addressing is used only if the device type has a public
                            // property with that name and its type code is accepted by
                            // Param.IsEqual for paramType.
                            if(
                                (prop != null) && 
                                Param.IsEqual(paramType, Type.GetTypeCode(prop.PropertyType))
                              )
                            {
                                addressing = new PropertyAddressing(prop);
                            }
                        }
                    }
                    else if (slotIndex != -1 && index != -1)
                    {
                        // 如果找到Slot则是绝对Address
                        addressing = new AbsAddressing(
                            (byte)slotIndex, (byte)index);
                    }
                }
                else
                {
                    // The block is looked up by name in the supplied list; if none is found, the
                    // addressing stays null.
                    Block belongBlock = Block.Find(blockList, blockName);
                    if (belongBlock != null)
                    {

                        addressing = new RelAddressing(
                            belongBlock, (byte)index);
                    }
                }
                #endregion

                // The concrete Param type must declare a public instance constructor with exactly
                // this parameter list; other types cannot be built here.
                Type[] ctor_params_types = new Type[] {
                    typeof(string), typeof(string), typeof(ushort),
                    typeof(StoreClass), typeof(bool), typeof(Addressing),
                    };
                ConstructorInfo ctorInfo = paramType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, 
                    null,
                    ctor_params_types, null);
                if (ctorInfo != null)
                {
                    // The arguments must follow the order of the signature above, and each value
                    // is read from the node again at this point.
                    object param = ctorInfo.Invoke(new object[]{
                        xmlParam.Name, 
                        xmlParam.Label, 
                        xmlParam.Size, 
                        xmlParam.Storage,
                        xmlParam.Access == 1 ? true : false,
                        addressing
                        });
                    
                    // after write method for each set time
                    string write_after_method_name = xmlParam.DoAfterWriteMethodName;
                    // If no matching method exists, GetMethod returns null, and that null is what
                    // gets stored.
                    if (!string.IsNullOrEmpty(write_after_method_name))
                    {
                        Type t = XmlDevice.GetDeviceType(xmlParam.Node.OwnerDocument);
                        if(t != null)
                        {
                            var writeAfterMethod = t.GetMethod(write_after_method_name, new Type[] { typeof(object) });

                            (param as Param).DoAfterWrite = writeAfterMethod;
                        }
                    }
                    
                    

                    Param _param = (Param)param;
                    // Type-specific setup; types not listed here, such as string, boolean and
                    // octet string, need nothing further.
                    switch (_param.GetParamTypeCode())
                    {
                        case ParamTypeCode.Struct:
                            // Every child is parsed with the same block list and then takes its
                            // parent, storage and write flag from the struct. This overrides
                            // whatever those children declared themselves.
                            StructParam sp = (StructParam)_param;
                            foreach (XmlParam xmlParam_struc in xmlParam.childParamList)
                            {
                                Param subParam = Parse(xmlParam_struc, blockList);
                                subParam.Parent = sp;
                                subParam.Storeage = sp.Storeage;
                                subParam.IsCanWrite = sp.IsCanWrite;

                                sp.Value.Add(subParam);
                            }
                            // 可能是带delimiter的复合类型
                            string displayFormat = xmlParam.DisplayFormat;
                            if (displayFormat != null) sp.Delimiter = displayFormat;
                            break;
                        case ParamTypeCode.Enumerator:
                            // An enumerator with size 0 (no valid "size" and no sized children) is
                            // rejected as null. Otherwise it gets its items, a default value and a
                            // match mode.
                            if (xmlParam.Size == 0) return null;
                            EnumeratorParam ep = (EnumeratorParam)_param;
                            ep.Items = xmlParam.Items;
                            ep.Value = xmlParam.Items_DefaultValue;
                            ep.Match = xmlParam.Items_Match;
                            break;
                        case ParamTypeCode.Int8:
                        case ParamTypeCode.UInt8:
                        case ParamTypeCode.Int16:
                        case ParamTypeCode.UInt16:
                        case ParamTypeCode.Int32:
                        case ParamTypeCode.UInt32:
                        case ParamTypeCode.Float:
                            //从Xml读取的value是有范围限制的
                            string maxString = xmlParam.MaxString;
                            // Limits are parsed by the Param's own Parse, so their text must suit
                            // that type; empty or missing limits are left unset.
                            string minString = xmlParam.MinString;
                            if (!string.IsNullOrEmpty(minString))
                            {
                                _param.MinValue = _param.Parse(minString);
                            }
                            if (!string.IsNullOrEmpty(maxString))
                            {
                                _param.MaxValue = _param.Parse(maxString);
                            }

                            // For float, the display format is split into data bits and decimals.
                            // Both are applied only if ParseDisplayFormat succeeds.
                            if (_param.GetParamTypeCode() == ParamTypeCode.Float)
                            {
                                byte databits = 0;
                                byte decimals = 0;
                                if (FloatParam.ParseDisplayFormat(xmlParam.DisplayFormat,
                                    out databits, out decimals))
                                {
                                    FloatParam fp = (FloatParam)_param;
                                    fp.Databits = databits;
                                    fp.Decimals = decimals;
                                }
                            }
                            break;
                    }
                    return (Param)param;
                }
                else return null;
            }
            catch (Exception ex)
            {
                // Any failure returns null, including a duplicate enumerator value or a bad limit
                // string.
                return null;
            }
        }
    }
    #endregion
}
