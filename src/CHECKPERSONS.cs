/*
 * Maps the persons section: repeated PERSON children fill the list, and count is stored as text.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKPERSONS")]
public class CHECKPERSONS
{
    [XmlElement(ElementName = "PERSON")]
    public List<PERSON> PERSON { get; set; }
    [XmlAttribute(AttributeName = "count")]
    public string Count { get; set; }
}
