using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

/// <summary>
/// The entity xml held in a back-office row; only its name is mapped.
/// </summary>
[XmlRoot(ElementName = "r")]
public class R
{
    [XmlElement(ElementName = "name")]
    public Name Name { get; set; }
}
