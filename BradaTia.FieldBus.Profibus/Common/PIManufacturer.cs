/*
 * Loads the manufacturer table embedded in this assembly as the resource "<assembly
 * name>.Common.Manufacturer.xml". It takes the ITEM children of the root element and lets
 * XmlParam.ParseItems turn them into enumerator items keyed by number.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.FieldBus.Profibus.Xml;

namespace BradaTia.FieldBus.Profibus.Common
{
    public static class PIManufacturer
    {
        public static Dictionary<UInt32, EnumeratorParam.EnumeratorItem> GetManufacturerItems()
        {
            try
            {
                String resName = Assembly.GetExecutingAssembly().GetName().Name + ".Common.Manufacturer.xml";
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(stream);
                XmlNodeList xmlItems = xmlDoc.DocumentElement.SelectNodes("ITEM");

                Dictionary<UInt32, EnumeratorParam.EnumeratorItem> items = XmlParam.ParseItems(xmlItems);
                return items;
            }
            catch
            {
                // Any failure, including a missing resource or malformed XML, yields null, so
                // callers must check for it.
                return null;
            }
        }
    }
}
