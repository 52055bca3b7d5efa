/*
 * Maps LINEPROPS with one custom attribute kept as plain text.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "LINEPROPS")]
public class LINEPROPS
{
    [XmlAttribute(AttributeName = "custom")]
    public string Custom { get; set; }
}
