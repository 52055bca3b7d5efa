/*
 * Maps resultSet, collecting each row child element into the Row list.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "resultSet")]
public class ResultSet
{
    [XmlElement(ElementName = "row")]
    public List<Row> Row { get; set; }
}
