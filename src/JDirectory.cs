/*
 * Resolves a folder name to an existing folder path and keeps it as a current folder that can move
 * up to its parent or down into a subfolder. It tries the name as given first, then under each
 * value in JSearchPaths.Directories. Names are first stripped of surrounding slashes and
 * backslashes by RemoveDirSepChar. GetFullDirectoryPath reports failure with an empty string,
 * which the constructor turns into an exception.
 */
using System;
using System.IO;
using System.Collections;

namespace Teltatro
{
  [Serializable]
  public class JDirectory
  {

    /// <summary>
    /// Throws when no candidate exists, so a constructed instance starts with a non-empty path.
    /// </summary>
    public JDirectory (string Dir)
    {
      FullDirectoryPath = GetFullDirectoryPath (Dir);
      if (FullDirectoryPath == "")
      {
        throw new Exception ("Directoy " + Dir + " does not exist");
      }
    }

    public string FullDirectoryPath = "";


    public void NavigateToParent ()
    {
      // At a root, GetParent returns null and the path stays as it is, so repeated calls stop at
      // the root.
      DirectoryInfo Parent = Directory.GetParent (FullDirectoryPath);
      if (Parent != null)
        FullDirectoryPath = Parent.ToString ();
    }

    public void NavigateToSubdir (string SubDir)
    {
      // Trimmed first so "\sub\" joins as C:\data\sub with a single separator. When the folder is
      // missing, the exception leaves the current path unchanged.
      SubDir = RemoveDirSepChar (SubDir);
      string NewDir = FullDirectoryPath + Path.DirectorySeparatorChar + SubDir;
      if (DirectoryExists (NewDir))
      {
        FullDirectoryPath = NewDir;
      }
      else
      {
        throw new Exception ("Directory " + NewDir + " does not exist");
      }
    }


    /// <summary>
    /// First match wins. "pics/" becomes "pics", which is returned if it exists relative to the
    /// working folder; otherwise the result is v\pics for the first search path value v where that
    /// folder exists. An empty string means none did.
    /// </summary>
    public static string GetFullDirectoryPath (string DirToFind)
    {
      DirToFind = RemoveDirSepChar (DirToFind);
      if (DirectoryExists (DirToFind))
      {
        return DirToFind;
      }
      else
      {
        foreach (DictionaryEntry DE in JSearchPaths.Directories)
        {
            string NewDir = (string)DE.Value + Path.DirectorySeparatorChar + DirToFind;
            if (DirectoryExists (NewDir))
            {
              return NewDir;
            }


        }
      }
      return "";
    }

    /// <summary>
    /// Leading separators are removed only while the string does not already name an existing
    /// folder; trailing ones are always removed. So "\data\" becomes "data", unless "\data\"
    /// exists, in which case it becomes "\data".
    /// </summary>
    private static string RemoveDirSepChar (string S)
    {
      bool Go = true;
      while (Go)
      {
        Go = false;
        // A folder that exists as given, such as an absolute or network path, keeps its leading separators.
        if (S.Length == 0 || DirectoryExists (S))
          break;
        char C = S[0];
        if (C == '/')
        {
          S = S.TrimStart ('/');
          Go = true;
          continue;
        }
        if (C == '\\')
        {
          S = S.TrimStart ('\\');
          Go = true;
          continue;
        }
        if (C == Path.DirectorySeparatorChar)
        {
          S = S.TrimStart (Path.DirectorySeparatorChar);
          Go = true;
          continue;
        }

      }
      Go = true;
      while (Go)
      {
        Go = false;
        if (S.Length == 0)
          break;
        char C = S[S.Length - 1];
        if (C == '/')
        {
          S = S.TrimEnd ('/');
          Go = true;
          continue;
        }
        if (C == '\\')
        {
          S = S.TrimEnd ('\\');
          Go = true;
          continue;
        }
        if (C == Path.DirectorySeparatorChar)
        {
          S = S.TrimEnd (Path.DirectorySeparatorChar);
          Go = true;
          continue;
        }

      }
      return S;
    }


    public static bool DirectoryExists (string Dirname)
    {
      return Directory.Exists (Dirname);
    }


  }
}
