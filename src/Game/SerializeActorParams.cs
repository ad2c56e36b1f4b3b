/*
 * Holds arguments editable in the inspector and turns them into an object array by deserializing
 * each entry in order; a null args array gives null rather than an empty array.
 */
using System;
using UnityEngine;

namespace Landador.Game
{
    [Serializable]
    public class SerializeActorParams
    {
        public SerializeObject[] args;

        public object[] ToArray()
        {
            if(null == args)
            {
                return null;
            }
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; ++i)
            {
                result[i] = args[i].Deserialize();
            } 
            return result;
        }
    }
}
