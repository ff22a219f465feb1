// Stand-in for the host program's shared library: validates a document against a schema file beside the running program.
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace nfsecomum
{
    public static class ValidadorXml
    {
        public static void ValidaXML(string ns, string xsd, XmlDocument doc)
        {
            doc.Schemas.Add(ns, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, xsd));
            doc.Validate((s, e) => { throw new XmlSchemaValidationException(e.Message, e.Exception); });
        }
    }
}
