// Stand-in for the RemObjects SDK remoting library (SOAP message), written from its callers in src/.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RemObjects.SDK
{
    public enum SoapMode
    {
        Soap12
    }

    /// <summary>
    /// Streams the message as a SOAP 1.2 envelope: the body holds one element named after the
    /// operation, in the namespace "urn:" + library, with an "interface" attribute; each value is a
    /// child element with a "kind" attribute (arrays hold "item" elements, null is nil="true"):
    /// &lt;GetGross xmlns="urn:ScaleLibrary" interface="ScaleService"&gt;&lt;ScaleName kind="AnsiString"&gt;A&lt;/ScaleName&gt;&lt;/GetGross&gt;
    /// </summary>
    public class SoapMessage : Message
    {
        private static readonly XNamespace Soap = "http://www.w3.org/2003/05/soap-envelope";

        private SoapMode _SoapMode = SoapMode.Soap12;
        public SoapMode SoapMode
        {
            get { return _SoapMode; }
            set { _SoapMode = value; }
        }

        internal override string ContentType
        {
            get { return "application/soap+xml; charset=utf-8"; }
        }

        internal override byte[] Encode()
        {
            XNamespace library = "urn:" + LibraryName;
            XElement operation = new XElement(library + MessageName, new XAttribute("interface", InterfaceName));
            foreach (KeyValuePair<string, KeyValuePair<string, object>> value in Values)
            {
                operation.Add(ToElement(library + value.Key, value.Value.Value, value.Value.Key));
            }
            XDocument document = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "env", Soap),
                new XElement(Soap + "Body", operation)));
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            return stream.ToArray();
        }

        internal override void Decode(byte[] aData)
        {
            XElement operation = XDocument.Load(new MemoryStream(aData)).Root.Element(Soap + "Body").Elements().First();
            LibraryName = operation.Name.NamespaceName.Substring("urn:".Length);
            InterfaceName = (string)operation.Attribute("interface");
            MessageName = operation.Name.LocalName;
            foreach (XElement element in operation.Elements())
            {
                string kind = (string)element.Attribute("kind");
                Set(element.Name.LocalName, kind, FromElement(element, kind));
            }
        }

        private static XElement ToElement(XName aName, object aValue, string aKind)
        {
            XElement element = new XElement(aName, aKind == null ? null : new XAttribute("kind", aKind));
            if (aValue == null)
            {
                element.Add(new XAttribute("nil", true));
            }
            else if (aValue is string[])
            {
                element.Add(((string[])aValue).Select(item => ToElement(aName.Namespace + "item", item, null)));
            }
            else
            {
                element.Add(aValue);
            }
            return element;
        }

        private static object FromElement(XElement aElement, string aKind)
        {
            if (aElement.Attribute("nil") != null)
            {
                return null;
            }
            if (aKind == "Boolean")
            {
                return (bool)aElement;
            }
            if (aKind == "Double")
            {
                return (double)aElement;
            }
            if (aKind.EndsWith("[]"))
            {
                return aElement.Elements().Select(item => (string)FromElement(item, "")).ToArray();
            }
            return aElement.Value;
        }
    }
}
