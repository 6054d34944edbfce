/*
 * Reads one unit relation from the device XML, which names a unit parameter and the parameters
 * whose unit it sets, and links them within a parameter list. Name and Unit come from attributes,
 * and Params comes from the node's text. Parse looks up each name with Param.Find, appends the
 * parameters found to the unit parameter's Relations and points their UnitParam back at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus.Xml
{
    internal class XmlUnitRelation
    {
        private XmlNode node = null;
        public XmlNode Node
        {
            get { return node; }
        }

        public XmlUnitRelation(XmlNode node)
        {
            this.node = node;
        }

        public String Name
        {
            get
            {
                XmlAttribute nameAttr = node.Attributes["name"];
                if (nameAttr != null)
                    return nameAttr.Value;
                return null;
            }
        }

        public String Unit
        {
            get
            {
                XmlAttribute unitAttr = node.Attributes["unit"];
                if (unitAttr != null)
                    return unitAttr.Value;
                return null;
            }
        }

        public String[] Params
        {
            get
            {
                String innerText = node.InnerText;
                if (!String.IsNullOrEmpty(innerText))
                {
                    // Entries may be split by commas or line breaks and are trimmed, so "A, B\r\n
                    // C" gives {"A", "B", "C"}. Text of only whitespace gives an empty array
                    // rather than null.
                    String[] srcParams = innerText.Trim().Split(new Char[] { ',', '\r', '\n' });
                    List<String> dstParams = new List<string>(srcParams.Length);
                    foreach (String src in srcParams)
                    {
                        if (String.IsNullOrEmpty(src)) continue;
                        String dst = src.Trim();
                        if (!String.IsNullOrEmpty(dst))
                            dstParams.Add(dst);
                    }
                    return dstParams.ToArray();
                }
                return null;
            }
        }

        /// <summary>
        /// 将XML相应的配置信息赋给参数
        /// </summary>
        /// <param name="xmlUnitRelation"></param>
        /// <param name="paramList"></param>
        public static void Parse(XmlUnitRelation xmlUnitRelation,List<Param> paramList)
        {
            if (xmlUnitRelation == null || paramList == null) return;

            String name = xmlUnitRelation.Name;
            String uintName = xmlUnitRelation.Unit;
            String[] relatParams = xmlUnitRelation.Params;
            // The name attribute must be present, although this method does not use it further.
            if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(uintName) || relatParams == null) return;

            // 从参数列表获取单位参数
            Param unitParam = Param.Find(paramList, uintName);
            if (unitParam == null) return;

            // 从参数列表获取配置参数
            if (unitParam.Relations == null) unitParam.Relations = new List<Param>(relatParams.Length);
            // An existing Relations list is appended to, so parsing the same relation twice adds
            // its parameters twice.
            List<Param> dstRelats = unitParam.Relations;
            foreach (String relatParamName in relatParams)
            {
                if (String.IsNullOrEmpty(relatParamName)) continue;
                Param relatParam = Param.Find(paramList, relatParamName);
                if (relatParam != null)
                {
                    // Names that are not found are skipped. Setting UnitParam on a StructParam
                    // also passes the unit to its children.
                    relatParam.UnitParam = unitParam;
                    dstRelats.Add(relatParam);
                }
            }
        }
    }
}
