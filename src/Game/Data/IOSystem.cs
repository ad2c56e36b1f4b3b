/*
 * Writes any object to a file as indented JSON through Newtonsoft.Json, reads it back, or deletes
 * the file, and logs each outcome to the Unity console. Every failure is caught and logged rather
 * than thrown, so a caller sees only a missing effect or a default value.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using UnityEngine;

namespace Landador.Game.Data
{
    public static class IOSystem
    {
        public static void SaveData<T>(string path, T data)
        {
            try
            {
                string json = JsonConvert.SerializeObject(data, Formatting.Indented);

                string directoryPath = Path.GetDirectoryName(path);
                // A bare file name such as "a.sav" has an empty directory part, so no folder is
                // created and the path is resolved against the current working directory.
                if (!string.IsNullOrEmpty(directoryPath) && !Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                File.WriteAllText(path, json);
                Debug.Log("数据已成功保存到 " + path);
            }
            catch (Exception e)
            {
                Debug.LogError("保存数据时发生错误: " + e.Message);
            }
        }

        /// <summary>
        /// Returns default(T) both when the file is missing and when reading or parsing fails, so
        /// for a class type the caller gets null and cannot tell the two cases apart.
        /// </summary>
        public static T LoadData<T>(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    string json = File.ReadAllText(path);
                    T data = JsonConvert.DeserializeObject<T>(json);
                    Debug.Log("数据已成功从 " + path + " 加载");
                    return data;
                }
                catch (Exception e)
                {
                    Debug.LogError("加载数据时发生错误: " + e.Message);
                    return default(T);
                }
            }
            else
            {
                Debug.LogWarning("尝试加载数据时，文件不存在: " + path);
                return default(T);
            }
        }

        /// <summary>
        /// A missing file only logs a warning, and a failed delete only logs an error; neither case
        /// throws.
        /// </summary>
        public static void DeleteData(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                    Debug.Log("数据已成功删除: " + path);
                }
                catch (Exception e)
                {
                    Debug.LogError("删除数据时发生错误: " + e.Message);
                }
            }
            else
            {
                Debug.LogWarning("尝试删除数据时，文件不存在: " + path);
            }
        }
    }
}
