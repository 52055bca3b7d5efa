using System.Xml.Serialization;

namespace Resto.Front.Api.TorlaTro;

/// <summary>
/// Bonus entry of the check; nothing fills it yet.
/// </summary>
[XmlRoot(ElementName = "BONUS")]
public class BONUS
{
}
