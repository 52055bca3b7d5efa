/*
 * Maps one RECORD of a record set, with name, ident and folio as text child elements.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "RECORD")]
public class RECORD
{
    [XmlElement(ElementName = "NAME")]
    public string NAME { get; set; }
    [XmlElement(ElementName = "IDENT")]
    public string IDENT { get; set; }
    [XmlElement(ElementName = "FOLIO")]
    public string FOLIO { get; set; }
}
