/*
 * Collects LINE children directly into a list; the count text is not checked against the list's
 * length.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKLINES")]
public class CHECKLINES
{
    [XmlElement(ElementName = "LINE")]
    public List<LINE> LINE { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
