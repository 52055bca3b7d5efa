/*
 * Maps an outgoing REQUEST: the function name and its PARAMETERS are child elements, while
 * PUBLICKEY and SECRETKEY are written as attributes of the root.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "REQUEST")]
public class REQUEST
{
    [XmlElement(ElementName = "FUNCNAME")]
    public string FUNCNAME { get; set; }
    [XmlElement(ElementName = "PARAMETERS")]
    public PARAMETERS PARAMETERS { get; set; }
    [XmlAttribute(AttributeName = "PUBLICKEY")]
    public string PUBLICKEY { get; set; }
    [XmlAttribute(AttributeName = "SECRETKEY")]
    public string SECRETKEY { get; set; }
}
