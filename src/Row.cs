/*
 * Maps one row of a result set: id, deleted, revision, type and xml as text child elements, plus a
 * lastModifyNode element.
 */
using System;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "row")]
public class Row
{
    [XmlElement(ElementName = "id")]
    public string Id { get; set; }
    [XmlElement(ElementName = "deleted")]
    public string Deleted { get; set; }
    [XmlElement(ElementName = "lastModifyNode")]
    public LastModifyNode LastModifyNode { get; set; }
    [XmlElement(ElementName = "revision")]
    public string Revision { get; set; }
    [XmlElement(ElementName = "type")]
    public string Type { get; set; }
    /// <summary>
    /// The xml element's content comes back as a plain string.
    /// </summary>
    [XmlElement(ElementName = "xml")]
    public string Xml { get; set; }
}
