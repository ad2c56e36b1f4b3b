/*
 * Persists ISave types under Unity's persistent data folder, one file per type, with the path
 * built from the lower-cased type name. When no usable file exists, loading falls back to a new
 * instance set up through InitData.
 */
using UnityEngine;

namespace Landador.Game.Data
{
    public interface ISave
    {
        void InitData();
    }

    public static class SaveSystem
    {
        private const string FILENAME_TAGEND = "gamedata.sav";

        public static void SaveData<T>(T data) where T : ISave
        {
            // A type named PlayerData is stored as "playerdata_gamedata.sav", so two type names
            // that differ only in case share one file.
            string fileName = typeof(T).Name.ToLower();
            IOSystem.SaveData(Application.persistentDataPath + "/" + fileName + "_" + FILENAME_TAGEND, data);
        }

        public static T LoadData<T>() where T : ISave, new()
        {
            string fileName = typeof(T).Name.ToLower();
            T data = IOSystem.LoadData<T>(Application.persistentDataPath + "/" + fileName + "_" + FILENAME_TAGEND);
            // IOSystem yields default(T) for a missing or unreadable file. For a struct
            // implementing ISave that default is never null, so InitData is skipped.
            if (data == null)
            {
                data = new T();
                data.InitData();
            }
            return data;
        }

        public static void DeleteData<T>() where T : ISave, new()
        {
            string fileName = typeof(T).Name.ToLower();
            IOSystem.DeleteData(Application.persistentDataPath + "/" + fileName + "_" + FILENAME_TAGEND);
        }

        public static string GetSaveDataFolder()
        {
            return Application.persistentDataPath;
        }
    }
}
