/*
 * Maps an unqualified attribute literally named null, not the xsi:nil marker.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "lastModifyNode")]
public class LastModifyNode
{
    [XmlAttribute(AttributeName = "null")]
    public string Null { get; set; }
}
