/*
 * Holds the body of a check: lines, discounts, bonuses, persons, payments and taxes as child
 * elements, with guest count, service start, close time, order number and check number as
 * attributes.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "CHECKDATA")]
public class CHECKDATA
{
    [XmlElement(ElementName = "CHECKLINES")]
    public CHECKLINES CHECKLINES { get; set; }
    /// <summary>
    /// Unlike the other attributes this one is parsed as an int: a missing attribute leaves 0, and
    /// a non-numeric value makes deserialization fail.
    /// </summary>
    [XmlAttribute(AttributeName = "guests")]
    public int Guests { get; set; }
    [XmlElement(ElementName = "CHECKDISCOUNTS")]
    public CHECKDISCOUNTS CHECKDISCOUNTS { get; set; }
    [XmlElement(ElementName = "CHECKBONUSES")]
    public CHECKBONUSES CHECKBONUSES { get; set; }
    [XmlElement(ElementName = "CHECKPERSONS")]
    public CHECKPERSONS CHECKPERSONS { get; set; }
    [XmlElement(ElementName = "CHECKPAYMENTS")]
    public CHECKPAYMENTS CHECKPAYMENTS { get; set; }
    [XmlElement(ElementName = "CHECKTAXES")]
    public CHECKTAXES CHECKTAXES { get; set; }
    [XmlAttribute(AttributeName = "startservice")]
    public string Startservice { get; set; }
    [XmlAttribute(AttributeName = "closedatetime")]
    public string Closedatetime { get; set; }
    [XmlAttribute(AttributeName = "ordernum")]
    public string Ordernum { get; set; }
    [XmlAttribute(AttributeName = "checknum")]
    public string Checknum { get; set; }
}
