/*
 * Maps one GUEST result: photo, full name and free balance child elements, all kept as strings,
 * balance included.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "GUEST")]
public class GUEST
{
    [XmlElement(ElementName = "PHOTO")]
    public string PHOTO { get; set; }
    [XmlElement(ElementName = "FULLNAME")]
    public string FULLNAME { get; set; }
    [XmlElement(ElementName = "FREEBALANCE")]
    public string FREEBALANCE { get; set; }
}
