using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

/// <summary>
/// One discount of the check; every attribute is text.
/// </summary>
[XmlRoot(ElementName = "DISCOUNT")]
public class DISCOUNT
{
    [XmlAttribute(AttributeName = "id")]
    public string Id { get; set; }
    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = "sum")]
    public string Sum { get; set; }
}
