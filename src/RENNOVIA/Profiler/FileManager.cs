/*
 * Reads and writes whole text files under Application.persistentDataPath. Both methods catch any
 * exception, log it with the full path, and report failure through their bool result instead of
 * throwing.
 */
using System;
using System.IO;
using UnityEngine;

namespace RENNOVIA.Profiler
{
    public static class FileManager
    {
        public static bool WriteToFile(string a_FileName, string a_FileContents)
        {
            // Path.Combine returns a_FileName alone when it is a rooted path, so the persistent
            // folder only applies to relative names.
            var path = Path.Combine(Application.persistentDataPath, a_FileName);
            try
            {
                File.WriteAllText(path, a_FileContents);
                return true;
            }
            catch(Exception e)
            {
                Debug.LogError($"Failed to write to {path} with exception {e}");
                return false;
            }
        }

        public static bool LoadFromFile(string a_FileName, out string result)
        {
            var path = Path.Combine(Application.persistentDataPath, a_FileName);
            try
            {
                result = File.ReadAllText(path);
                return true;
            }
            catch(Exception e)
            {
                Debug.LogError($"Failed to read from {path} with exception {e}");
                // The out parameter must be assigned on every path, so callers get an empty string
                // when the read fails.
                result = "";
                return false;
            }
        }
    }
}
