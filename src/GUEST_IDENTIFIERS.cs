/*
 * Wraps a RECORDSET listing guest identifiers, sharing the RECORDSET type with GUESTS.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "GUEST_IDENTIFIERS")]
public class GUEST_IDENTIFIERS
{
    [XmlElement(ElementName = "RECORDSET")]
    public RECORDSET RECORDSET { get; set; }
}
