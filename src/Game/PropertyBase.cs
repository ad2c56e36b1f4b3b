/*
 * Keeps named properties in one dictionary. The create methods act as get-or-create, and
 * GetProperty looks a property up by name and expected type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Landador.Game
{
    public abstract class PropertyBase
    {
        protected PropertyBase()
        {

        }
    }

    public class PropertyMgr
    {
        private readonly Dictionary<string, PropertyBase> properties;

        public PropertyMgr()
        {
            properties = new Dictionary<string, PropertyBase>();
        }

        public FloatProperty CreateFloatProperty(string propertyName, float val, System.Action<float> onValueChanged = null)
        {
            FloatProperty property;
            // When the name already exists, the stored property's base value is reset to val and
            // that property is returned. The onValueChanged handler is not attached, and if the
            // stored entry is a BoolProperty the result is null.
            if (properties.TryGetValue(propertyName, out var p))
            {
                property = p as FloatProperty;
                property?.ResetValue(val);
                return property;
            }

            property = new FloatProperty(val);
            if (onValueChanged != null) property.ValueChanged += onValueChanged;
            properties[propertyName] = property;
            return property;
        }

        public BoolProperty CreateBoolProperty(string propertyName, bool val, System.Action<bool> onValueChanged = null)
        {
            BoolProperty property;

            // An existing entry is returned unchanged and both val and onValueChanged are ignored;
            // a FloatProperty stored under this name yields null.
            if (properties.TryGetValue(propertyName, out var p))
            {
                property = p as BoolProperty;
                return property;
            }

            property = new BoolProperty(val);
            if (onValueChanged != null) property.ValueChanged += onValueChanged;
            properties[propertyName] = property;
            return property;
        }

        public T GetProperty<T>(string propertyName) where T : PropertyBase
        {
            if (properties.TryGetValue(propertyName, out PropertyBase value))
            {
                // Returns null both for an unknown name and for an entry of another type.
                return value as T;
            }

            return null;
        }
    }
}
