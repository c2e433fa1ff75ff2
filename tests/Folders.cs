using System.IO;

public static class Folders
{
    /// <summary>A new solution folder with each model in a .modelproj of its own subfolder p0, p1, ...</summary>
    public static string Solution(params string[] models)
    {
        var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        for (var i = 0; i < models.Length; i++)
        {
            Directory.CreateDirectory(Path.Combine(root, "p" + i));
            File.WriteAllText(Path.Combine(root, "p" + i, "m.modelproj"), models[i]);
        }
        return root;
    }
}
