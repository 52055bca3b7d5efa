using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

/// <summary>
/// One person who served the check; role is "K" for the cashier and "W" for the waiter.
/// </summary>
[XmlRoot(ElementName = "PERSON")]
public class PERSON
{
    [XmlAttribute(AttributeName = "code")]
    public string Code { get; set; }
    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = "role")]
    public string Role { get; set; }
}
