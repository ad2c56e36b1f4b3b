/*
 * Thin Newtonsoft.Json wrappers that save compact JSON to a file and read it back from a file or a
 * string. Unlike IOSystem, nothing is caught here, so I/O and parse exceptions reach the caller.
 */
using Newtonsoft.Json;
using System.IO;

namespace Landador.Game.Data
{
    public static class JsonSystem
    {
        public static void SaveData<T>(string path, T data)
        {
            string jsonData = JsonConvert.SerializeObject(data);
            File.WriteAllText(path, jsonData);
        }

        public static T LoadData<T>(string path)
        {
            string jsonData = File.ReadAllText(path);
            return JsonConvert.DeserializeObject<T>(jsonData);
        }

        public static T LoadDataFromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
