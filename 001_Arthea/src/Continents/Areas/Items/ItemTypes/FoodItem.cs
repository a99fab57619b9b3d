namespace Arthea.Continents.Areas.Items.ItemTypes
{
    using System;
    using System.Xml.Serialization;

    public class FoodItem : ItemType
    {
        private TimeSpan fillTime;

        /// <summary>
        /// How long eating it keeps one full.
        /// </summary>
        [XmlIgnore]
        public TimeSpan FillTime
        {
            get { return fillTime; }
            set { fillTime = value; }
        }

        /// <summary>
        /// XmlSerializer writes a TimeSpan as an empty element, so the fill time is saved in hours.
        /// </summary>
        [XmlElement("FillTime")]
        public double XmlFillTime
        {
            get { return fillTime.TotalHours; }
            set { fillTime = TimeSpan.FromHours(value); }
        }
    }
}
