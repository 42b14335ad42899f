using System.IO;
using UnityEngine;

public static class CastleTools
{
    // Writes the texture's PNG to persistentDataPath and returns its path.
    public static string SaveTexture(Texture2D texture, string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllBytes(path, texture.EncodeToPNG());
        return path;
    }
}
