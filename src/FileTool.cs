using System.IO;

/// <summary>
/// 文件工具
/// </summary>
public static class FileTool
{
    /// <summary>
    /// 创建或覆盖写入文件
    /// </summary>
    public static void createORwriteFile(string path, string content)
    {
        File.WriteAllText(path, content);
    }
}
