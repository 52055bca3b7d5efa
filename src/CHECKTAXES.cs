/*
 * Maps check-level taxes: every TAX child goes into the list, using the same TAX type as the
 * per-line taxes.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKTAXES")]
public class CHECKTAXES
{
    [XmlElement(ElementName = "TAX")]
    public List<TAX> TAX { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
