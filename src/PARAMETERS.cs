/*
 * Defines the PARAMETERS element of a hotel interface request, with one property per child
 * element; each call fills only the fields it needs. Money and identifier values are carried as
 * strings already formatted by the caller.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro
{
    [XmlRoot(ElementName = "PARAMETERS")]
    public class PARAMETERS
    {
        [XmlElement(ElementName = "UNITNUM")]
        public string UNITNUM { get; set; }
        [XmlElement(ElementName = "TRANSACTIONID")]
        public string TRANSACTIONID { get; set; }
        [XmlElement(ElementName = "COST")]
        public string COST { get; set; }
        [XmlElement(ElementName = "ROOM")]
        public string ROOM { get; set; }
        [XmlElement(ElementName = "IDENT")]
        public string IDENT { get; set; }
        [XmlElement(ElementName = "CHECKNUM")]
        public string CHECKNUM { get; set; }
        [XmlElement(ElementName = "WAITERNUM")]
        public int? WAITERNUM { get; set; }
        [XmlElement(ElementName = "KASSIRNUM")]
        public int? KASSIRNUM { get; set; }
        [XmlElement(ElementName = "GUESTS")]
        public int? GUESTS { get; set; }
        [XmlElement(ElementName = "CHECKCONTENT")]
        public CHECKCONTENT CHECKCONTENT { get; set; }
        [XmlElement(ElementName = "FOLIO")]
        public string FOLIO { get; set; }
        /// <summary>
        /// TRACK and ACTION have no XmlElement attribute, so XmlSerializer names their elements
        /// after the properties.
        /// </summary>
        public string TRACK { get; set; }
        public string ACTION { get; set; }
    }
}
