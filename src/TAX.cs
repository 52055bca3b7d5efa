/*
 * Maps one tax entry, used by both check and line tax lists, with id, char, sum, code, rate and
 * name as string attributes.
 */
using System;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "TAX")]
public class TAX
{
    [XmlAttribute(AttributeName = "id")]
    public string Id { get; set; }
    [XmlAttribute(AttributeName = "char")]
    public string Char { get; set; }
    [XmlAttribute(AttributeName = "sum")]
    public string Sum { get; set; }
    [XmlAttribute(AttributeName = "code")]
    public string Code { get; set; }
    /// <summary>
    /// Rate is text, not a number.
    /// </summary>
    [XmlAttribute(AttributeName = "rate")]
    public string Rate { get; set; }
    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
}
