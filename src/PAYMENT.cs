/*
 * Maps one payment of a check: id, code, pay type, sum, name, interface, card code, account, owner
 * info and external transaction info, all as string attributes with no parsing or validation.
 */
using System.Diagnostics.Contracts;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "PAYMENT")]
public class PAYMENT
{
    [XmlAttribute(AttributeName = "id")]
    public string Id { get; set; }
    [XmlAttribute(AttributeName = "code")]
    public string Code { get; set; }
    [XmlAttribute(AttributeName = "paytype")]
    public string Paytype { get; set; }
    /// <summary>
    /// The sum is text here; converting it to a number is left to the code that reads the payment.
    /// </summary>
    [XmlAttribute(AttributeName = "sum")]
    public string Sum { get; set; }
    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = "interface")]
    public string Interface { get; set; }
    [XmlAttribute(AttributeName = "cardcode")]
    public string Cardcode { get; set; }
    [XmlAttribute(AttributeName = "account")]
    public string Account { get; set; }
    [XmlAttribute(AttributeName = "ownerinfo")]
    public string Ownerinfo { get; set; }
    [XmlAttribute(AttributeName = "extTransactionInfo")]
    public string ExtTransactionInfo { get; set; }
}
