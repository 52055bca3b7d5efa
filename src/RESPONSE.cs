/*
 * Maps a RESPONSE: timestamp, error code, error subcode and error text as strings, plus a RESULTS
 * element carrying the returned data.
 */
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

[XmlRoot(ElementName = "RESPONSE")]
public class RESPONSE
{
    [XmlElement(ElementName = "DATETIME")]
    public string DATETIME { get; set; }
    /// <summary>
    /// Error codes are kept as text, not numbers.
    /// </summary>
    [XmlElement(ElementName = "ERRORCODE")]
    public string ERRORCODE { get; set; }
    [XmlElement(ElementName = "ERROR_SUBCODE")]
    public string ERROR_SUBCODE { get; set; }
    [XmlElement(ElementName = "ERRORTEXT")]
    public string ERRORTEXT { get; set; }
    [XmlElement(ElementName = "RESULTS")]
    public RESULTS RESULTS { get; set; }
}
