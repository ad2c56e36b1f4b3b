/*
 * Stores one value as text plus a type tag and parses it back into a boxed value of that type on
 * demand.
 */
using System;

namespace Landador.Game
{
    [Serializable]
    public class SerializeObject
    {
        public string val;
        public SerializeObjectType type;

        public object Deserialize()
        {
            // Integer, float and bool parsing throw on malformed text, and float.Parse follows the
            // current culture's decimal separator.
            switch (type)
            {
                case SerializeObjectType.Int:
                    return int.Parse(val);
                case SerializeObjectType.Float:
                    return float.Parse(val);
                case SerializeObjectType.String:
                    return val;
                case SerializeObjectType.Vector3:
                    // Vector3 text is three comma-separated floats; for example, "1,2.5,0" gives
                    // (1, 2.5, 0). Extra parts are ignored, and fewer than three throw.
                    var splitValue = val.Split(',');
                    return new UnityEngine.Vector3(float.Parse(splitValue[0]), float.Parse(splitValue[1]), float.Parse(splitValue[2]));
                case SerializeObjectType.Quaternion:
                    var quaternionValue = val.Split(',');
                    // Components are read in x, y, z, w order and used as given, without
                    // normalizing.
                    return new UnityEngine.Quaternion(float.Parse(quaternionValue[0]), float.Parse(quaternionValue[1]), float.Parse(quaternionValue[2]), float.Parse(quaternionValue[3]));
                case SerializeObjectType.Bool:
                    return bool.Parse(val);
                default:
                    // Unknown type tags give null.
                    return null;
            }
        }
    }
}
