/*
 * Maps one check line: id, type, name, code, quantity, price, sum and related attributes, with
 * nested per-line taxes and properties as child elements.
 */
using System;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "LINE")]
public class LINE
{
    [XmlElement(ElementName = "LINETAXES")]
    public LINETAXES LINETAXES { get; set; }
    [XmlAttribute(AttributeName = "id")]
    public string Id { get; set; }
    [XmlAttribute(AttributeName = "type")]
    public string Type { get; set; }
    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = "code")]
    public string Code { get; set; }
    /// <summary>
    /// Quantity, price and sum stay as text, so any arithmetic on them needs explicit parsing by
    /// the caller.
    /// </summary>
    [XmlAttribute(AttributeName = "quantity")]
    public string Quantity { get; set; }
    [XmlAttribute(AttributeName = "price")]
    public string Price { get; set; }
    [XmlAttribute(AttributeName = "sum")]
    public string Sum { get; set; }
    [XmlAttribute(AttributeName = "last")]
    public string Last { get; set; }
    [XmlAttribute(AttributeName = "parent_line")]
    public string Parent_line { get; set; }
    /// <summary>
    /// When serializing, LINETAXES is written before LINEPROPS because elements follow declaration
    /// order, while attribute order is unaffected.
    /// </summary>
    [XmlElement(ElementName = "LINEPROPS")]
    public LINEPROPS LINEPROPS { get; set; }
    [XmlAttribute(AttributeName = "ticketkind")]
    public string Ticketkind { get; set; }
}
