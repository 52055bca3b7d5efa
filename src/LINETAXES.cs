/*
 * Per-line counterpart of CHECKTAXES, filling a TAX list from repeated children; count stays text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "LINETAXES")]
public class LINETAXES
{
    [XmlElement(ElementName = "TAX")]
    public List<TAX> TAX { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
