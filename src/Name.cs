/*
 * Maps a name element whose customValue child is read as text.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "name")]
public class Name
{
    [XmlElement(ElementName = "customValue")]
    public string CustomValue { get; set; }
}
