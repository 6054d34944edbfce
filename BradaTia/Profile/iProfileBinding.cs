using System;

namespace BradaTia.Profile
{
    /// <summary>
    /// Marks a property that iProfile.Load and Save read and write, under the property's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class iProfileBinding : Attribute
    {
    }
}
