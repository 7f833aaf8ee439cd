/*
 * Copies an object into another class by serializing it to JSON and deserializing it, so
 * properties with the same names carry their values over.
 */
using Newtonsoft.Json;

namespace SyleLin
{
    public abstract class AbstractClass
    {

    }

    public static class AbstractClassExtensions
    {
        public static Tc ParentToChild<Tp, Tc>(this AbstractClass ch, Tp parent) where Tp:class where Tc:class
        {
            return JsonConvert.DeserializeObject<Tc>(JsonConvert.SerializeObject(parent));
        }
    }
}
