/*
 * Wraps a RECORDSET of guest records inside a GUESTS result.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "GUESTS")]
public class GUESTS
{
    [XmlElement(ElementName = "RECORDSET")]
    public RECORDSET RECORDSET { get; set; }
}
