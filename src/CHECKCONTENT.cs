/*
 * Outer wrapper mapping a single CHECK child element.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKCONTENT")]
public class CHECKCONTENT
{
    [XmlElement(ElementName = "CHECK")]
    public CHECK CHECK { get; set; }
}
