/*
 * Holds one task's program path and command-line arguments, read from Schedule.xml by the service.
 */
using System;
using System.Xml.Serialization;

namespace PriviRo
{
    [XmlRoot("Action")]
    public class Action
    {
        [XmlElement(ElementName = "Path")]
        public string Path { get; set; }
        [XmlElement(ElementName = "Parameters")]
        public string Parameters { get; set; }
    }
}
