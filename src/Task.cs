/*
 * Maps one Task element of the schedule XML to a name, a Trigger and an Action through
 * XmlSerializer attributes.
 */
using System.Xml.Serialization;

namespace PriviRo
{
    [XmlRoot("Task")]
    public class Task
    {
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Trigger")]
        public Trigger Trigger { get; set; }
        [XmlElement(ElementName = "Action")]
        public Action Action { get; set; }
    }
}
