/*
 * Maps a CHECKBONUSES element to a single BONUS child and its count attribute, stored as text.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKBONUSES")]
public class CHECKBONUSES
{
    [XmlElement(ElementName = "BONUS")]
    public BONUS BONUS { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
