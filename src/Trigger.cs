/*
 * Timing settings for one task; the scheduler setup reads Interval as the number of minutes
 * between runs.
 */
using System;
using System.Xml.Serialization;

namespace PriviRo
{
    [XmlRoot("Trigger")]
    public class Trigger
    {
        [XmlElement(ElementName = "Start")]
        public DateTime Start { get; set; }
        [XmlElement(ElementName = "Stop")]
        public DateTime Stop { get; set; }
        [XmlElement(ElementName = "Interval")]
        public int Interval { get; set; }
    }
}
