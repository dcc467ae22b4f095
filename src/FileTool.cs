using System.IO;

/// <summary>
/// 文件工具
/// </summary>
public static class FileTool
{
    /// <summary>
    /// 创建或覆盖写入文件，目录不存在时先创建
    /// </summary>
    public static void createORwriteFile(string path, string content)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(path, content);
    }
}
