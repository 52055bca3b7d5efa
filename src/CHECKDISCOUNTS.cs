/*
 * Maps the discounts section: each DISCOUNT child goes straight into the list with no wrapper
 * element, and count stays text.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKDISCOUNTS")]
public class CHECKDISCOUNTS
{
    [XmlElement(ElementName = "DISCOUNT")]
    public List<DISCOUNT> DISCOUNT { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
