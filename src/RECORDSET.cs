/*
 * Collects repeated RECORD children into a list, with no extra wrapper element.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "RECORDSET")]
public class RECORDSET
{
    [XmlElement(ElementName = "RECORD")]
    public List<RECORD> RECORD { get; set; }
}
