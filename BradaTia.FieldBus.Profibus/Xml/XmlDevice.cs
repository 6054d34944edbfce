/*
 * Finds a device's XML description file under the application's Devices\PA folder and reads
 * blocks, parameters and unit relations from it. GetXMLDeviceDescription loads the document by
 * identification number. The other public methods take that document, run a fixed XPath through
 * GetXmlNodes and wrap each matching node in XmlBlock, XmlParam or XmlUnitRelation. Null stands
 * both for nothing found and for a read that failed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;
using System.IO;
using BradaTia.Windows.Forms;

namespace BradaTia.FieldBus.Profibus.Xml
{
    internal class XmlDevice
    {
        private static String DD_GetDeviceIdDirRelativePath(UInt16 mfcId, UInt16 identNumber)
        {
            // The identification number becomes four upper-case hex digits, so 0x1A2B gives
            // "...\Devices\PA\1A2B".
            return String.Format(@"{0}\{1:X4}", DD_GetManufacturerDirRelativePath(mfcId), identNumber);
        }

        // 获取指定厂商的设备配置文件夹相对路径
        private static String DD_GetManufacturerDirRelativePath(UInt16 mfcId)
        {
            // mfcId does not enter the path, so every manufacturer maps to the root folder.
            return String.Format(@"{0}", DD_GetRootDirRelativePath());
        }

        // 获取设备配置文件夹的相对路径
        private static String DD_GetRootDirRelativePath()
        {
            return String.Format(@"{0}\Devices\PA", ApplicationEx.StartupPath);
        }


        // 获取指定设备的设备配置文件路径(绝对路径)
        private static String DD_GetDeviceIdDirAbsPath(UInt16 mfcId, UInt16 identNumber)
        {
            // UriKind.Absolute needs StartupPath to be an absolute path, or the Uri constructor
            // throws; LocalPath returns the path in local form.
            Uri uri = new Uri(DD_GetDeviceIdDirRelativePath(mfcId,identNumber), UriKind.Absolute);
            return uri.LocalPath;
        }

        // 获取指定厂商的设备配置文件夹的绝对路径
        private static String DD_GetManufacturerDirAbsPath(UInt16 mfcId)
        {
            Uri uri = new Uri(DD_GetManufacturerDirRelativePath(mfcId), UriKind.Absolute);
            return uri.LocalPath;
        }

        // 获取设备配置文件夹的绝对路径
        private static String DD_GetRootDirAbsPath()
        {
            Uri uri = new Uri(DD_GetRootDirRelativePath(), UriKind.Absolute);
            return uri.LocalPath;
        }

        // 从相对路径获得绝对路径
        private static String DD_GetAbsFilePath(String relativeFilePath)
        {
            if (!String.IsNullOrEmpty(relativeFilePath))
            {
                // All leading backslashes are removed, so a rooted-looking name such as "\x.xml"
                // still resolves under Devices\PA.
                if (relativeFilePath.StartsWith(@"\")) relativeFilePath = relativeFilePath.TrimStart('\\');
            }
            // A null or empty relative path yields the Devices\PA folder itself.
            String fileAbsPath = String.Format(@"{0}\Devices\PA\{1}", ApplicationEx.StartupPath, relativeFilePath);
            Uri uri = new Uri(fileAbsPath, UriKind.Absolute);
            return uri.LocalPath;
        }

        public static XmlDocument GetXMLDeviceDescription(UInt16 mfcId, UInt16 identNumber, Byte devRev)
        {
            // devRev does not affect the file chosen, which is the folder path plus ".xml", for
            // example ...\PA\1A2B.xml. This path is built outside the try, so a failure here
            // propagates, while load errors give null.
            String deviceIdDirAbsPath = DD_GetDeviceIdDirAbsPath(mfcId, identNumber);
            String xmlFilePath = deviceIdDirAbsPath + ".xml";
            try
            {
                if (File.Exists(xmlFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlFilePath);
                    return doc;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取设备类型
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Type GetDeviceType(XmlDocument doc)
        {
            // doc must not be null. A missing root element or an empty class attribute gives
            // Device; otherwise Type.GetType resolves the name and returns null when it cannot.
            XmlElement docElem = doc.DocumentElement;
            if (docElem == null) return typeof(Device);

            XmlAttribute classAttr = docElem.Attributes["class"];
            if (classAttr == null || String.IsNullOrEmpty(classAttr.Value)) return typeof(Device);

            Type type = Type.GetType(classAttr.Value);
            return type;
        }

        public static XmlNode[] GetXmlNodes(XmlDocument doc,String xPath)
        {
            if (doc == null || String.IsNullOrEmpty(xPath)) return null;

            XmlNodeList objNodeList = null;
            try 
            {
                objNodeList = doc.SelectNodes(xPath);
                // An XPath that matches nothing gives null. So does an invalid expression, through
                // the catch, and callers cannot tell the two apart.
                if (objNodeList.Count == 0) return null;

                XmlNode[] rBlkNodes = new XmlNode[objNodeList.Count];
                Int32 i = 0;
                foreach (XmlNode node in objNodeList)
                {
                    rBlkNodes[i++] = node;
                }
                return rBlkNodes;
            }
            catch 
            {
                return null;
            }
        }

        // XML文档参数路径
        const String paramRootPath = @"/DEVICE/PARAMS/PARAM";

        /// <summary>
        /// 获取设备项列表
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<XmlParam> GetParams(XmlDocument doc)
        {
            if (doc == null) return null;
            XmlNode[] paramRootNodes = GetXmlNodes(doc, paramRootPath);
            List<XmlParam> lResult = null;
            if (paramRootNodes != null)
            {
                lResult = new List<XmlParam>();
                foreach (XmlNode rParamNode in paramRootNodes)
                {
                    // 设备项父项
                    XmlParam rParam = new XmlParam(rParamNode);
                    lResult.Add(rParam);

                    // 子设备项
                    XmlNodeList lChildNodeList = rParamNode.SelectNodes("PARAM");
                    // The relative path "PARAM" selects only direct child elements, so one level
                    // of nesting is read and deeper PARAM elements are not.
                    if (lChildNodeList != null && lChildNodeList.Count > 0)
                    {
                        List<XmlParam> lChildParamList = new List<XmlParam>(lChildNodeList.Count);
                        foreach (XmlNode rChildNode in lChildNodeList)
                        {
                            XmlParam rChildParam = new XmlParam(rChildNode);
                            lChildParamList.Add(rChildParam);
                        }
                        rParam.ChildParamList = lChildParamList;
                    }
                }
            }
            // The result is null, not an empty list, when no top-level PARAM element is found.
            return lResult;
        }

        const String blockXPath = @"/DEVICE/BLOCKS/BLOCK";

        public static List<XmlBlock> GetBlocks(XmlDocument doc)
        {
            if (doc == null) return null;

            XmlNode[] rBlkNodes = GetXmlNodes(doc,blockXPath);
            List<XmlBlock> rBlockList = null;
            if (rBlkNodes != null)
            {
                rBlockList = new List<XmlBlock>();
                foreach (XmlNode rBlkNode in rBlkNodes)
                {
                    XmlBlock rBlock = new XmlBlock(rBlkNode);
                    rBlockList.Add(rBlock);
                }
            }
            // The result is likewise null when no BLOCK element exists.
            return rBlockList;
        }

        const String unitRelationXPath = @"/DEVICE/RELATIONS/UNIT";

        /// <summary>
        /// 获取设备配置参数属性信息
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<XmlUnitRelation> GetUnitRelations(XmlDocument doc)
        {
            if (doc == null) return null;

            XmlNode[] rBlkNodes = GetXmlNodes(doc, unitRelationXPath);
            List<XmlUnitRelation> rUnitRelatList = null;
            if (rBlkNodes != null)
            {
                rUnitRelatList = new List<XmlUnitRelation>();
                foreach (XmlNode rBlkNode in rBlkNodes)
                {
                    XmlUnitRelation rBlock = new XmlUnitRelation(rBlkNode);
                    rUnitRelatList.Add(rBlock);
                }
            }
            // The result is null when no UNIT relation exists, and each node is wrapped without
            // its attributes being checked.
            return rUnitRelatList;
        }
    }
}
