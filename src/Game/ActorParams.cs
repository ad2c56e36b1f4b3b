/*
 * Wraps the argument array of a dispatched event and reads entries by index, converting to the
 * requested type. Reading past the end returns a fallback (false, 0, an empty string, Vector3.zero
 * or default) instead of throwing, so handlers can treat missing trailing arguments as optional.
 */
namespace Landador.Game
{
    public struct ActorParams
    {
        public object[] args;

        public ActorParams(object[] args)
        {
            this.args = args;
        }

        public bool GetBool(int index)
        {
            if (args.Length <= index)
            {
                return false;
            }

            // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and the strings
            // "True"/"False"; a null entry gives false.
            return System.Convert.ToBoolean(args[index]);
        }
        public int GetInt(int index)
        {
            if (args.Length <= index)
            {
                return 0;
            }

            return System.Convert.ToInt32(args[index]);
        }

        public float GetFloat(int index)
        {
            if (args.Length <= index)
            {
                return 0;
            }

            return System.Convert.ToSingle(args[index]);
        }

        public string GetString(int index)
        {
            if (args.Length <= index)
            {
                return string.Empty;
            }

            return System.Convert.ToString(args[index]);
        }

        public UnityEngine.Vector3 GetVector3(int index)
        {
            if (args.Length <= index)
            {
                return UnityEngine.Vector3.zero;
            }

            // This is an unboxing cast rather than a conversion, so the entry must be a boxed
            // Vector3 or an InvalidCastException is thrown.
            return (UnityEngine.Vector3)args[index];
        }

        /// <summary>
        /// 获取某个类型的变量
        /// </summary>
        /// <typeparam name="T">变量类型</typeparam>
        /// <param name="index">参数索引</param>
        /// <returns>变量类型的默认值</returns>
        public T Get<T>(int index)
        {
            if (args.Length <= index)
            {
                return default(T);
            }

            // A plain cast with no conversion: the stored object must already be a T, so a boxed
            // int read as float throws.
            return (T)args[index];
        }
    }
}
