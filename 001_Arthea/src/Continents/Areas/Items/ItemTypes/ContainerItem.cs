namespace Arthea.Continents.Areas.Items.ItemTypes
{
    public class ContainerItem : ItemType
    {
        private int weight;
        private ContainerFlags flags = new ContainerFlags();
        private uint key;

        /// <summary>
        /// Most weight it holds.
        /// </summary>
        public int Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public ContainerFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        /// <summary>
        /// Id of the key item, 0 for none.
        /// </summary>
        public uint Key
        {
            get { return key; }
            set { key = value; }
        }
    }
}
