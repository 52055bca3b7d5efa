/*
 * Maps a lowercase root element holding a query string and its resultSet of rows.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "root")]
public class Root
{
    [XmlElement(ElementName = "query")]
    public string Query { get; set; }
    [XmlElement(ElementName = "resultSet")]
    public ResultSet ResultSet { get; set; }
}
