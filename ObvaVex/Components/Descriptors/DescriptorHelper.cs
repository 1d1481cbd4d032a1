/*
 * Finds the descriptor of an object by naming convention: the type named after the object's type
 * plus "Descriptor", in the same assembly, that implements the requested contract. A new
 * descriptor is created for each request; null when the object's type has none.
 */
using System;
using System.Linq;

namespace ObvaVex.Components.Descriptors
{
    public static class DescriptorHelper
    {
        /// <summary>
        /// Gets a new descriptor of the object, or null
        /// </summary>
        public static T GetDescriptor<T>(object component) where T : class
        {
            if (component == null)
                return null;
            Type type = component.GetType();
            string name = type.Name + "Descriptor";
            Type descriptor = type.Assembly.GetTypes().FirstOrDefault(item => item.Name == name &&
                typeof(T).IsAssignableFrom(item) && !item.IsAbstract && item.GetConstructor(Type.EmptyTypes) != null);
            return descriptor == null ? null : (T)Activator.CreateInstance(descriptor);
        }
    }
}
