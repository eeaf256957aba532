using System.IO;
using UnityEngine;

/// <summary>
/// Paths of the files the game writes, under Application.persistentDataPath/folder. The folder is
/// made when it is missing.
/// </summary>
static class FileUtil
{
    public static string GetSaveFilePath(string folder, string name, string ext)
    {
        return Path.Combine(GetSaveFolder(folder), name + ext);
    }

    /// <summary>
    /// The first free numbered name: name_1.ext, name_2.ext, ...
    /// </summary>
    public static string GetNextSaveFilePath(string folder, string name, string ext)
    {
        string saveFolder = GetSaveFolder(folder);
        int index = 1;
        string path;
        do
        {
            path = Path.Combine(saveFolder, string.Format("{0}_{1}{2}", name, index, ext));
            index++;
        }
        while (File.Exists(path));
        return path;
    }

    static string GetSaveFolder(string folder)
    {
        string saveFolder = Path.Combine(Application.persistentDataPath, folder);
        Directory.CreateDirectory(saveFolder);
        return saveFolder;
    }
}
