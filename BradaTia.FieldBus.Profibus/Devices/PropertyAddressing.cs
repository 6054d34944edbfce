using System.Reflection;

namespace BradaTia.FieldBus.Profibus.Devices
{
    /// <summary>
    /// Addresses a parameter that is a property of the Device (e.g. its station address) rather
    /// than a value on the bus.
    /// </summary>
    public class PropertyAddressing : Addressing
    {
        private PropertyInfo property;

        public PropertyAddressing(PropertyInfo property)
            : base(AddressingType.Property)
        {
            this.property = property;
        }

        public PropertyInfo Property
        {
            get { return property; }
        }

        public override bool Equals(Addressing addressing)
        {
            return base.Equals(addressing) && Equals(property, ((PropertyAddressing)addressing).property);
        }
    }
}
