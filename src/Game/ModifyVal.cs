/*
 * Serialisable modifiable values: a bool and a float that each keep a base value plus modifiers,
 * compute their total when read, and raise ValueChanged with the new total whenever a modifier
 * changes.
 */
using System;
using UnityEngine;

namespace Landador.Game
{
    [Serializable]
    public class BoolProperty : PropertyBase
    {
        [SerializeField]
        public int val;
        [SerializeField]
        public int propertyAdd;
        /// <summary>
        /// 总值
        /// </summary>
        public bool Total
        {
            get
            {
                // This counts votes rather than storing a flag, and the total is true while val
                // plus propertyAdd is zero or below. Starting true (val 0), Modify(false) twice
                // and then Modify(true) once gives 0 + 1 = 1, which is false.
                return val + propertyAdd <= 0;
            }
        }

        public event Action<bool> ValueChanged;

        public BoolProperty(bool defaultVal)
        {
            val = defaultVal ? 0 : 1;
        }

        public void Modify(bool value)
        {
            propertyAdd += value ? -1 : 1;
            ValueChanged?.Invoke(Total);
        }
    }

    [Serializable]
    public class FloatProperty : PropertyBase
    {
        [SerializeField]
        private float val;           // 基础值
        [SerializeField]
        private float propertyAdd;  // 增加值，默认为0
        [SerializeField]
        private float propertyMul;  // 倍率值，默认为1
        /// <summary>
        /// 总值
        /// </summary>
        public float Total
        {
            get
            {
                // The multiplier scales only the base: with val 10, AddPropertyMul(0.5) and
                // AddPropertyAdd(2), the total is 10 × 1.5 + 2 = 17.
                return val * propertyMul + propertyAdd;
            }
        }
        /// <summary>
        /// 基础值
        /// </summary>
        public float BaseVal
        {
            get
            {
                return val;
            }
        }

        public event Action<float> ValueChanged;

        public FloatProperty(float val)
        {
            ResetAll(val);
        }

        /// <summary>
        /// Unlike ResetValue and Reset, this raises no ValueChanged, so the constructor call
        /// notifies nobody.
        /// </summary>
        public void ResetAll(float val)
        {
            this.val = val;
            propertyAdd = 0;
            propertyMul = 1;
        }

        public void ResetValue(float val)
        {
            this.val = val;
            ValueChanged?.Invoke(Total);
        }

        public void Reset()
        {
            propertyAdd = 0;
            propertyMul = 1;
            ValueChanged?.Invoke(Total);
        }

        public void AddPropertyAdd(float delta)
        {
            propertyAdd += delta;
            ValueChanged?.Invoke(Total);
        }

        public void AddPropertyMul(float delta)
        {
            propertyMul += delta;
            ValueChanged?.Invoke(Total);
        }

        /// <summary>
        /// Applies the current modifiers to any given base value without changing state, for
        /// previewing a result.
        /// </summary>
        public float GetSimulateValue(float val)
        {
            return val * propertyMul + propertyAdd;
        }
    }
}
