/*
 * Groups the possible result payloads, a guest list, a single guest or guest identifiers; an
 * element absent from a response leaves its property null.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "RESULTS")]
public class RESULTS
{
    [XmlElement(ElementName = "GUESTS")]
    public GUESTS GUESTS { get; set; }
    [XmlElement(ElementName = "GUEST")]
    public GUEST GUEST { get; set; }
    [XmlElement(ElementName = "GUEST_IDENTIFIERS")]
    public GUEST_IDENTIFIERS GUEST_IDENTIFIERS { get; set; }
}
