/*
 * Root of Schedule.xml: each Task element placed directly under Tasks becomes one list entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviRo
{
    [XmlRoot("Tasks")]
    public class Tasks
    {
        [XmlElement(ElementName = "Task")]
        public List<Task> Task { get; set; }
    }
}
