/*
 * Maps the CHECK element: station, restaurant, cash server and generation time arrive as text
 * attributes, and one CHECKDATA child holds the check body.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECK")]
public class CHECK
{
    [XmlElement(ElementName = "CHECKDATA")]
    public CHECKDATA CHECKDATA { get; set; }
    [XmlAttribute(AttributeName = "stationcode")]
    public string Stationcode { get; set; }
    [XmlAttribute(AttributeName = "restaurantcode")]
    public string Restaurantcode { get; set; }
    [XmlAttribute(AttributeName = "cashservername")]
    public string Cashservername { get; set; }
    /// <summary>
    /// Kept as text; no date parsing happens here.
    /// </summary>
    [XmlAttribute(AttributeName = "generateddatetime")]
    public string Generateddatetime { get; set; }
}
