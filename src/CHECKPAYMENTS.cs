/*
 * Maps the payments section, with each PAYMENT child becoming a list item; the count attribute is
 * kept as unparsed text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKPAYMENTS")]
public class CHECKPAYMENTS
{
    [XmlElement(ElementName = "PAYMENT")]
    public List<PAYMENT> PAYMENT { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
