using System.IO;

namespace Alririo
{
  public static class FileInfoExtensions
  {
    /// <summary>
    /// The folder of the file.
    /// </summary>
    public static DirectoryInfo Parent(this FileInfo self)
    {
      return self.Directory;
    }

    /// <summary>
    /// Creates the folder (and the folders above it) when it is missing.
    /// </summary>
    public static DirectoryInfo EnsureExists(this DirectoryInfo self)
    {
      self.Refresh();
      if (!self.Exists)
      {
        self.Create();
        self.Refresh();
      }
      return self;
    }

    /// <summary>
    /// Creates the file, empty, and its folder when they are missing.
    /// </summary>
    public static FileInfo EnsureExists(this FileInfo self)
    {
      self.Refresh();
      if (!self.Exists)
      {
        self.Directory.EnsureExists();
        using (new FileStream(self.FullName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
        {
        }
        self.Refresh();
      }
      return self;
    }
  }
}
