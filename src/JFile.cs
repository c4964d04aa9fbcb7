/*
 * Wraps a file that exists either as given or under one of the JSearchPaths.Directories values,
 * recording its drive, folder, name and extension. It also provides static helpers for text and
 * binary-serialized I/O, image listing, zip creation and extraction, extension-based type
 * classification, byte comparison, path string splitting and WinForms dialogs. The lookups mostly
 * share one rule: try the name as given, then each search path in enumeration order, and take the
 * first match. All three zip extraction methods check each entry's resolved path with
 * IsWithinFolder before creating anything for it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Checksum;
using Shell32;

namespace Teltatro
{
    /// <summary>
    /// Each instance describes one file that existed at construction time. The fields are filled
    /// once from FileInfo and nothing here refreshes them afterwards.
    /// </summary>
    [Serializable]
    public class JFile
    {
        //Drive letter
        public string DriveLetter;
        // Directory
        public string HomeDirectory;
        /// short name without extension
        public string ShortName;
        //extension
        public string Extension;
        /// short name with extension
        public string ShortNameWithExt;
        // full path sname with extension, separated by '\'
        public string FullPath;


        /// <summary>
        /// Looks the name up as given (absolute or relative to the working folder), then as v\name
        /// for each search path value v, and throws if none exists. Separators are trimmed first,
        /// so a missing "/img/a.jpg" is searched as "img/a.jpg".
        /// </summary>
        public JFile(string FilenameToFind)
        {
            FilenameToFind = RemoveDirSepChar(FilenameToFind);
            FileInfo F = new FileInfo(FilenameToFind);
            if (F.Exists)
            {
                FullPath = F.FullName;
                Extension = F.Extension;
                ShortNameWithExt = F.Name;
                ShortName = RemoveFileEnding(ShortNameWithExt);
                // The first two characters of the full path: C:\pics\a.jpg gives "C:", while a
                // network path gives its two leading backslashes. ShortName drops only the last
                // extension, so "a.b.jpg" gives "a.b".
                DriveLetter = FullPath.Substring(0, 2);
                HomeDirectory = F.DirectoryName;
                return;
            }
            else
            {
                foreach (DictionaryEntry DE in JSearchPaths.Directories)
                {
                    F = new FileInfo((string)DE.Value + Path.DirectorySeparatorChar + FilenameToFind);
                    if (F.Exists)
                    {
                        FullPath = F.FullName;
                        Extension = F.Extension;
                        ShortNameWithExt = F.Name;
                        ShortName = RemoveFileEnding(ShortNameWithExt);
                        DriveLetter = FullPath.Substring(0, 2);
                        HomeDirectory = F.DirectoryName;
                        return;
                    }
                }                
            }
            throw (new Exception("File " + FilenameToFind + " not found "));
        }


        /// <summary>
        /// Looks only in the given folder, with no search-path fallback. Only the file name is
        /// trimmed of separators, so ("C:\docs", "/a.txt") resolves to C:\docs\a.txt.
        /// </summary>
        public JFile(string FullDirectoryPath, string FilenameToFind)
        {
            FilenameToFind = RemoveDirSepChar(FilenameToFind);
            FileInfo F = new FileInfo(FullDirectoryPath + Path.DirectorySeparatorChar + FilenameToFind);
            if (F.Exists)
            {
                FullPath = F.FullName;
                Extension = F.Extension;
                ShortNameWithExt = F.Name;
                ShortName = RemoveFileEnding(ShortNameWithExt);
                DriveLetter = FullPath.Substring(0, 2);
                HomeDirectory = F.DirectoryName;
            }
            else
            {
                throw (new Exception("File " + FilenameToFind + " not found "));
            }
        }

        /// <summary>
        /// Name without folder or extension, for example "report" for C:\docs\report.txt.
        /// </summary>
        public override string ToString()
        {
            return ShortName;
        }



        /// <summary>
        /// Both names are used exactly as passed, with no search-path lookup. File.Move throws if
        /// the source is missing or the target already exists.
        /// </summary>
        public static void RenameFile(string FullFileName, string FullNewName)
        {
            File.Move (FullFileName, FullNewName);
        }

        

        /// <summary>
        /// Checks only folder + separator + name. A null name gives false rather than an exception.
        /// </summary>
        public static bool FileExists (string JFileDirName, string FileName)
        {
          if (FileName == null)
            return false;
          FileInfo FI = new FileInfo(JFileDirName + Path.DirectorySeparatorChar + FileName);
          return FI.Exists;
        }

        /// <summary>
        /// Tries the name as given, then under each search path. A name whose second character is
        /// ':' counts as drive-qualified, so a missing "C:\x.txt" returns false without searching.
        /// </summary>
        public static bool FileExists (string FileName)
        {
          if (FileName == null)
            return false;
          FileInfo FI = new FileInfo (FileName);
          if (FI.Exists)
          {
            return true;
          }
          //try to find the file in a search path
          else
          {
            if (FileName.Length > 1 && FileName[1] == ':')
              return false;
            foreach (DictionaryEntry DE in JSearchPaths.Directories)
            {
              if (FileExists ((string)DE.Value, FileName))
                return true;
            }
          }
          return false;
        }

        public static bool DirectoryExists (string Dirname)
        {
          return Directory.Exists (Dirname);
        }

        /// <summary>
        /// Passing recursive as true walks the whole subtree via SearchOption.AllDirectories. The
        /// two-argument overload below is always top-level only.
        /// </summary>
        public static string[] GetSubDirs(string Dirname, string SearchPattern, bool recursive)
        {
          if (recursive)
            return Directory.GetDirectories (Dirname, SearchPattern, SearchOption.AllDirectories);
          else
            return Directory.GetDirectories (Dirname, SearchPattern, SearchOption.TopDirectoryOnly);
        }

        public static string[] GetSubDirs (string Dirname, string SearchPattern)
        {
          return Directory.GetDirectories (Dirname, SearchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Reads the whole file with the system default encoding. A byte order mark at the start,
        /// if present, decides the encoding instead.
        /// </summary>
        public static string ReadTextFile(string FileName)
        {
            string S = "";
            StreamReader SR = new StreamReader (FileName, Encoding.Default);
            S = SR.ReadToEnd ();
            SR.Close ();
            return S;
        }

        /// <summary>
        /// Uses the same encoding rule as ReadTextFile, but returns one entry per line without line
        /// terminators. An empty file gives an empty list.
        /// </summary>
        public static List<string> ReadTextFile2 (string FileName)
        {
          List<string> L = new List<String> ();
          StreamReader SR = new StreamReader (FileName, Encoding.Default);
          while (!SR.EndOfStream)
            L.Add (SR.ReadLine ());
          SR.Close ();
          return L;
        }

        /// <summary>
        /// Zielverzeichnis muss existieren.
        /// </summary>
        public static void WriteToTextFile(string FileName, string Text)
        {
            // Passing false overwrites any existing content. Encoding.Default matches the encoding
            // the read methods use.
            StreamWriter SW = new StreamWriter(FileName, false, Encoding.Default);
            SW.Write(Text);
            SW.Close();
        }

        public static void AppendToTextFile(string Filename, string Text)
        {
            // Passing true appends, creating the file if it is missing. No newline is added, so
            // callers supply their own.
            StreamWriter SW = new StreamWriter(Filename, true, Encoding.Default);
            SW.Write(Text);
            SW.Close();
        }

        /// <summary>
        /// Zielverzeichnis muss existieren
        /// </summary>
        public static void SaveObjectToFile(string Filename, object o)
        { 

            // FileMode.Create replaces an existing file. BinaryFormatter needs every object in the
            // graph to be serializable; JFile and JDirectory are both marked [Serializable], so
            // either can be stored here.
            FileStream S = new FileStream(Filename, FileMode.Create);
            BinaryFormatter F = new BinaryFormatter();
            F.Serialize(S, o);
            S.Close();

        }

        /// <summary>
        /// Inverse of SaveObjectToFile. The caller casts the result back to the saved type, and
        /// that type must be loadable in the running program.
        /// </summary>
        public static object LoadObjectFromFile(string FileName)
        {
            object o;
            BinaryFormatter F = new BinaryFormatter();
            FileStream S = new FileStream(FileName, FileMode.Open, FileAccess.Read);
            o = F.Deserialize(S);
            S.Close();
            return o;
        }



        //Image stuff


        public static Image GetImageFromFile(string Filename)
        {
            // Returns null instead of throwing when the file is missing or is not a readable
            // image, and passes a message to J.LOG. Image.FromFile keeps the file locked until the
            // returned image is disposed.
            Image I = null;
            try
            {
                I = Image.FromFile(Filename);
            }
            catch (Exception)
            {
                J.LOG("Image " + Filename + " can not be created or found");
            }
            return I;
        }

        /// <summary>
        /// Selects images by extension through CheckFileType, not by content. A file with an image
        /// extension that fails to load still adds a null entry. Order is whatever
        /// Directory.GetFiles returns.
        /// </summary>
        public static List<Image> GetImagesFromDirectory(string Dir)
        {
            List<Image> Images = new List<Image>();
            string[] Filenames = Directory.GetFiles(Dir);
            foreach (string Filename in Filenames)
            {
                FileType T = CheckFileType(Filename);
                if (T == FileType.Image)
                    Images.Add(GetImageFromFile(Filename));
            }
            return Images;
        }

        /// <summary>
        /// Returns full paths rather than loaded images, sorted with the default string comparer.
        /// </summary>
        public static List<string> GetImageNamesFromDirectory(string Dir)
        {
            List<string> Images = new List<string>();
            string[] Filenames = Directory.GetFiles(Dir);
            foreach (string Filename in Filenames)
            {
                FileType T = CheckFileType(Filename);
                if (T == FileType.Image)
                    Images.Add(Filename);
            }
            Images.Sort();
            return Images;
        }

        /// <summary>
        /// Filter is a wildcard pattern such as "*.txt". Directory.GetFiles returns paths that
        /// already include Dir, so each JFile constructor finds its file on the first check.
        /// </summary>
        public static List<JFile> GetFiles(string Dir, string Filter)
        {
            List<JFile> Files = new List<JFile>();
            string[] Filenames = Directory.GetFiles(Dir, Filter);
            foreach (string Filename in Filenames)
            {
                Files.Add(new JFile(Filename));
            }
            return Files;
        }

        /// <summary>
        /// Collects matches from the working folder first, then from each search path value. A file
        /// reachable through two of these folders appears more than once. A search path folder that
        /// does not exist makes Directory.GetFiles throw.
        /// </summary>
        public static List<JFile> GetFilesOfAllDirs(string Filter)
        {
            List<JFile> Files = new List<JFile>();
            string[] Filenames = Directory.GetFiles(".", Filter);
            foreach (string Filename in Filenames)
            {
                Files.Add(new JFile(Filename));
            }
            foreach (DictionaryEntry DE in JSearchPaths.Directories)
            {
                string Dirname = (string)DE.Value;
                Filenames = Directory.GetFiles(Dirname, Filter);
                foreach (string Filename in Filenames)
                {
                    Files.Add(new JFile(Filename));
                }
            }
            return Files;
        }



        /// <summary>
        /// Compression must be 0 (store) to 9 (best), the range ZipOutputStream.SetLevel accepts.
        /// Entries are named by file name only, with no folder part, and stamped with the current
        /// time rather than the file's own time.
        /// </summary>
        public static void WriteFiles2ZipFile(string Name, List<JFile> filesToZip, int compression)
        {
            if ((compression < 0) || (compression > 9))
            {
                throw new ArgumentException("Invalid compression rate.");
            }

            Crc32 crc = new Crc32();         
            ZipOutputStream zo = new ZipOutputStream(File.Create(Name));
            zo.SetLevel(compression);

            for (int x = 0; x < filesToZip.Count; x++)
            {
                ZipEntry ze = new ZipEntry(Path.GetFileName(filesToZip[x].FullPath));
                ze.DateTime = System.DateTime.Now;
                using (FileStream fs = File.OpenRead(filesToZip[x].FullPath))
                {
                    // The whole file is read into one buffer sized to its length, so size and CRC
                    // can be set on the entry before PutNextEntry writes its header.
                    byte[] buff = new byte[fs.Length];
                    fs.Read(buff, 0, buff.Length);
                    ze.Size = fs.Length;
                    fs.Close();
                    // Reset for each entry so each CRC covers only this file's bytes.
                    crc.Reset();
                    crc.Update(buff);
                    ze.Crc = crc.Value;
                    zo.PutNextEntry(ze);
                    zo.Write(buff, 0, buff.Length);
                }
            }
            // Finish writes the archive's central directory, which readers need to list the
            // entries.
            zo.Finish();
            zo.Close();
        }


        /// <summary>
        /// Reads entries in order from a forward-only stream and writes each one under OutputDir,
        /// replacing files that already exist. The folder for each entry is created on demand.
        /// Entries whose name ends in a separator only produce a folder.
        /// </summary>
        public static void DecompressFile(string FileName, string OutputDir)
        {
            FileStream fs = new FileStream(FileName, FileMode.Open);
            ZipInputStream zi = new ZipInputStream(fs);
            ZipEntry ze = null;

            int readen = 0;
            byte[] buffer = new byte[4097];
            FileStream output = null;
            string dir = null;
            string fileName = null;
            string outName = null;
            
            while ((ze = zi.GetNextEntry()) != null)
            {
                // Rejects names such as ../x.txt that resolve outside OutputDir. Entries extracted
                // before the rejected one stay on disk.
                if (!IsWithinFolder(OutputDir + Path.DirectorySeparatorChar, OutputDir + Path.DirectorySeparatorChar + ze.Name))
                    throw new IOException("Zip entry " + ze.Name + " lies outside of " + OutputDir);
                // For a top-level entry a.txt, GetDirectoryName gives "", so dir becomes just a
                // separator. It is cleared below so the output path is OutputDir\a.txt with no
                // doubled separator.
                dir = System.IO.Path.GetDirectoryName(ze.Name) + Path.DirectorySeparatorChar;
                fileName = System.IO.Path.GetFileName(ze.Name);
                if (!System.IO.Directory.Exists(OutputDir + Path.DirectorySeparatorChar + dir))
                    Directory.CreateDirectory(OutputDir + Path.DirectorySeparatorChar + dir);
                if (dir == Path.DirectorySeparatorChar.ToString())
                    dir = "";
                // A directory entry such as "sub/" has an empty file name. Its folder was already
                // created above, so nothing is written.
                if (fileName == "")
                    continue;
             
                
                outName = OutputDir + Path.DirectorySeparatorChar + dir + fileName;
                output = new FileStream(outName, FileMode.Create);
  
                // Copies in 4097-byte chunks until Read returns 0. The final zero-length write has
                // no effect.
                do
                {
                    readen = zi.Read(buffer, 0, buffer.Length);
                    output.Write(buffer, 0, readen);
                } while (readen > 0);
                output.Close();
            }
            zi.Close();
            fs.Close();
           
       }


    /// <summary>
    /// Extracts into the folder that contains the archive itself. Existing files are skipped, not
    /// overwritten. Any exception, including a rejected entry path, is shown in a message box and
    /// makes the result false. A missing archive returns true without extracting anything.
    /// </summary>
    public static bool UnZipFile(string InputPathOfZipFile)
    {
      bool bSuccess = true;

      try
      {
        if (File.Exists(InputPathOfZipFile))
        {
          // Made absolute first, so a relative archive name still yields a full base folder.
          string basepath = Path.GetDirectoryName(Path.GetFullPath(InputPathOfZipFile));
          using (ZipInputStream Zipstream = new ZipInputStream(File.OpenRead(InputPathOfZipFile)))
          {
            ZipEntry entry;
            while ((entry = Zipstream.GetNextEntry()) != null)
            {
              // This throw lands in the catch below, so the caller sees false plus a message box
              // rather than an exception.
              if (!IsWithinFolder(basepath + Path.DirectorySeparatorChar, basepath + Path.DirectorySeparatorChar + entry.Name))
                throw new IOException("Zip entry " + entry.Name + " lies outside of " + basepath);
              if (entry.IsFile)
              {
                if (entry.Name != "")
                {
                  string entryfilepath = basepath + Path.DirectorySeparatorChar + entry.Name;
                  if (!File.Exists(entryfilepath))
                  {
                    // Creates the entry's parent folders, since a zip need not hold separate
                    // directory entries for them.
                    Directory.CreateDirectory(Path.GetDirectoryName(entryfilepath));
                    using (FileStream FS = File.Create(entryfilepath))
                    {
                      int size = 2048;
                      byte[] buff = new byte[2048];
                      while (true)
                      {
                        size = Zipstream.Read(buff, 0, buff.Length);
                        if (size > 0)
                        {
                          FS.Write(buff, 0, size);
                        }
                        else
                        {
                          break;
                        }
                      }
                      FS.Close();
                    }
                  }
                }
              }
              else if (entry.IsDirectory)
              {
                string pathtocreate = basepath + Path.DirectorySeparatorChar + entry.Name;
                if (!Directory.Exists(pathtocreate))
                  Directory.CreateDirectory(pathtocreate);
              }
            }
            Zipstream.Close();
          }
        }
      }
      catch (Exception Ex)
      {
        MessageBox.Show(Ex.Message);
        bSuccess = false;
      }

      return (bSuccess);
    }



        /// <summary>
        /// Uses random-access ZipFile rather than a stream, and sets the password only when it is
        /// non-empty. Directory entries are skipped; folders are created from each file's own path.
        /// Existing files are overwritten by File.Create.
        /// </summary>
        public static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;		// AES encrypted entries are handled automatically
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    
                    if (!zipEntry.IsFile)
                    {
                        continue;			// Ignore directories
                    }
                    String entryFileName = zipEntry.Name;
                    // Optionally match entrynames against a selection list here
                    // to skip as desired.
                    // The unpacked length is available in the zipEntry.Size property.
                    
                    byte[] buffer = new byte[4096];		// 4K is optimum
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    // Manipulate the output filename here as desired.
                    String fullZipToPath = Path.Combine(outFolder, entryFileName);
                    // Path.Combine returns the entry name alone when that name is rooted, so
                    // rooted names and ".." segments are both caught here. An empty outFolder is
                    // checked against the working folder.
                    if (!IsWithinFolder(String.IsNullOrEmpty(outFolder) ? "." : outFolder, fullZipToPath))
                        throw new IOException("Zip entry " + entryFileName + " lies outside of " + outFolder);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    // Empty when the file lands directly in the working folder, where there is
                    // nothing to create.
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);

                    // Unzip file in buffered chunks. This is just as fast as unpacking
                    // to a buffer the full size of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    // Set so that Close also releases the FileStream opened above. This runs
                    // whether extraction finished or threw.
                    zf.IsStreamOwner = true;	// Makes close also shut the underlying stream
                    zf.Close();			// Ensure we release resources
                }
            }
        }
  



        private static bool IsWithinFolder(string Folder, string PathToCheck)
        {
            // Both paths are normalised by GetFullPath, which resolves ".." segments, and the root
            // gets exactly one trailing separator. With root C:\out, the path C:\out\a\b.txt
            // passes, while C:\outside\x.txt and C:\out\..\x.txt fail. Case is ignored.
            string Root = Path.GetFullPath(Folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string Full = Path.GetFullPath(PathToCheck);
            return Full.StartsWith(Root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads a shortcut's target through the Shell32 COM objects: the shortcut's folder is
        /// opened as a shell namespace and the file name is parsed in it. Returns an empty string
        /// when that name is not found there.
        /// </summary>
        public static string GetShortcutTargetFile (string shortcutFilename)
        {
            string pathOnly = Path.GetDirectoryName (shortcutFilename);
            string filenameOnly = Path.GetFileName (shortcutFilename);

            Shell shell = new ShellClass ();
            Folder folder = shell.NameSpace (pathOnly);
            FolderItem folderItem = folder.ParseName (filenameOnly);
            if (folderItem != null)
            {
                var link = (ShellLinkObject)folderItem.GetLink;
                return link.Path;
            }

            return (string.Empty);
        }
    
       /// <summary>
       /// Classifies by lowercased extension only, so C:\Pics\A.JPG gives Image and clip.mpa gives
       /// Sound. An unlisted extension gives Directory when the whole path is an existing folder,
       /// otherwise Unknown. Any exception also leaves Unknown.
       /// </summary>
       public static FileType CheckFileType(string FullFileName)
       {
           FileType T = FileType.Unknown;
           try
           {
               string Ending = GetFileEnding(FullFileName);

               if (Ending == "avi")
                   T = FileType.Video;
               else if (Ending == "asf")          T = FileType.Video;
               else if (Ending == "mpg")          T = FileType.Video;
               else if (Ending == "mpeg")          T = FileType.Video;
               else if (Ending == "mpa")          T = FileType.Sound;
               else if (Ending == "wmv")          T = FileType.Video;
               else if (Ending == "rm")           T = FileType.Video;
               else if (Ending == "mov")          T = FileType.Video;
               else if (Ending == "scr")          T = FileType.ScreenSaver;
               else if (Ending == "exe")          T = FileType.Executable;
               else if (Ending == "bat")          T = FileType.Executable;
               else if (Ending == "com")          T = FileType.Executable;
               else if (Ending == "bmp")          T = FileType.Image;
               else if (Ending == "gif")          T = FileType.Image;
               else if (Ending == "jpg")          T = FileType.Image;
               else if (Ending == "mp3")          T = FileType.Sound;
               else if (Ending == "wma")          T = FileType.Sound;
               else if (Ending == "txt")          T = FileType.Text;
               else if (Ending == "jpeg")          T = FileType.Image;
               else if (Ending == "png")          T = FileType.Image;
               else if (Ending == "tif")          T = FileType.Image;
               else if (Ending == "tiff")          T = FileType.Image;
               else if (Ending == "exif")          T = FileType.Image;
               else
               {
                   DirectoryInfo D = new DirectoryInfo(FullFileName);
                   if (D.Exists)
                       T = FileType.Directory;
                   else
                       T = FileType.Unknown;
               }

           }
           catch (Exception)
           {
           }

           return T;
       }

       /// <summary>
       /// Identical path strings count as equal without opening anything. The check is an exact
       /// string match, so two spellings of one path are compared byte by byte. Files of different
       /// length are reported different at once.
       /// </summary>
       public static bool CompareFiles(string file1, string file2)
       {
           // Check if the same file.
           if (file1 == file2)
               return true;

           int file1byte;
           int file2byte;
           FileStream fs1;
           FileStream fs2;

           // Open the two files.
           fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read);
           fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read);

           // Check the file sizes. If they are not the same, the files
           // are not the same.
           if (fs1.Length != fs2.Length)
           {
               // Close the file
               fs1.Close();
               fs2.Close();

               // Return false to indicate files are different
               return false;
           }

           // Read and compare a byte from each file until either a
           // non-matching set of bytes is found or until the end of
           // file1 is reached.
           do
           {
               // Read one byte from each file.
               file1byte = fs1.ReadByte();
               // The loop stops at the first differing byte, or at end of file where both reads
               // return -1. The final subtraction is 0 only when the last pair matched.
               file2byte = fs2.ReadByte();
           }
           while ((file1byte == file2byte) && (file1byte != -1));

           // Close the files.
           fs1.Close();
           fs2.Close();

           // Return the success of the comparison. "file1byte" is
           // equal to "file2byte" at this point only if the files are
           // the same.
           return ((file1byte - file2byte) == 0);
       }


       /// <summary>
       /// Same trimming as JDirectory.RemoveDirSepChar, except that leading separators are kept
       /// when the string already names an existing file.
       /// </summary>
       private static string RemoveDirSepChar(string S)
       {
         bool Go = true;
         while (Go)
         {
           Go = false;
           // A file that exists as given, such as an absolute or network path, keeps its leading separators.
           if (S.Length == 0 || File.Exists(S))
             break;
           char C = S[0];
           if (C == '/')
           {
             S = S.TrimStart('/');
             Go = true;
             continue;
           }
           if (C == '\\')
           {
             S = S.TrimStart('\\');
             Go = true;
             continue;
           }
           if (C == Path.DirectorySeparatorChar)
           {
             S = S.TrimStart(Path.DirectorySeparatorChar);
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
             S = S.TrimEnd('/');
             Go = true;
             continue;
           }
           if (C == '\\')
           {
             S = S.TrimEnd('\\');
             Go = true;
             continue;
           }
           if (C == Path.DirectorySeparatorChar)
           {
             S = S.TrimEnd(Path.DirectorySeparatorChar);
             Go = true;
             continue;
           }

         }
         return S;
       }

       /// <summary>
       /// Unlike the constructor, a name without ':' is looked up only in JSearchPaths.GetDirs(),
       /// not relative to the working folder. A name with ':' anywhere is checked only as given.
       /// Returns the path as built, or "" if nothing exists.
       /// </summary>
       public static string FindFullFileName(string FileName)
       {
           FileName = RemoveDirSepChar(FileName);
            if (FileName.IndexOf(':') == -1) //no drive given
            {
                ArrayList Dirs = JSearchPaths.GetDirs();
                foreach (string Dir in Dirs)
                {
                    FileInfo FI = new FileInfo(Dir + Path.DirectorySeparatorChar + FileName);
                    if (FI.Exists)
                        return Dir + Path.DirectorySeparatorChar + FileName;
                }
            }
            else                            //drive is given
            {
                FileInfo FI = new FileInfo(FileName);
                if (FI.Exists)
                {
                    return FileName;
                }
            }

           return "";
       }







        //################### Folder Dialogs ############

        public static string DoOpenFileDialog(string Directory, string Filter, string FileName)
        {
            // Returns the chosen path, or "" when the dialog is cancelled.
            OpenFileDialog OF = new OpenFileDialog();
            OF.Filter = Filter;
            OF.FileName = FileName;
            OF.InitialDirectory = Directory;
            if (OF.ShowDialog() == DialogResult.OK)
                return OF.FileName;
            return "";
        }

        public static string DoOpenFileDialog(string Filter, string FileName)
        {
            // Starts in the search path registered under "Home".
            string Directory = JSearchPaths.GetDir("Home");
            return DoOpenFileDialog(Directory, Filter, FileName);
        }

        public static string DoSaveFileDialog(string Directory, string Filter, string FileName)
        {
            // Returns the chosen path, or "" on cancel. Only a name is returned; nothing is
            // written here.
            SaveFileDialog SF = new SaveFileDialog();
            SF.FileName = FileName;
            SF.Filter = Filter;
            SF.InitialDirectory = Directory;
            if (SF.ShowDialog() == DialogResult.OK)
                   return SF.FileName;
            return "";
        }

        public static string DoSaveFileDialog(string Filter, string FileName)
        {
            string Directory = JSearchPaths.GetDir("Home");
            return DoSaveFileDialog(Directory, Filter, FileName);
        }

        public static string DoFolderBrowserDialog()
        {
            // Returns the selected folder, or "" on cancel. The user may create a new folder from
            // the dialog.
            FolderBrowserDialog FB = new FolderBrowserDialog();
            FB.ShowNewFolderButton = true;
            if (FB.ShowDialog() == DialogResult.OK)
                return FB.SelectedPath;
            else
                return "";
        }

    //#####################  Functions
    public static string RemoveRootFromFilename(string FullName)
    {
        // Splits on both slash kinds and keeps the last piece: "C:\a/b.txt" gives "b.txt", and a
        // path ending in a separator gives "".
        char[] Ch = { '\\', '/' };
        string[] Sa = FullName.Split(Ch);
        return Sa[Sa.Length - 1];
    }
    /// <summary>
    /// Rejoins every piece but the last with the platform separator: "C:/a/b.txt" gives C:\a on
    /// Windows, and a bare file name gives "".
    /// </summary>
    public static string GetRootFromFilename(string FullName)
    {
        string Result = "";
        char[] Ch = { '\\', '/' };
        string[] Sa = FullName.Split(Ch);
        for (int c = 0; c < Sa.Length - 1; c++)
        {
            Result += Sa[c];
            if (c != Sa.Length - 2)
                Result += Path.DirectorySeparatorChar;
        }
        return Result;
    }
    /// <summary>
    /// Text after the last dot, lowercased. The dot may sit in a folder name, so "C:\v1.2\readme"
    /// gives "2\readme"; a name with no dot comes back whole in lower case.
    /// </summary>
    public static string GetFileEnding(string FileName)
    {
        char[] Ch = { '.' };
        string[] Sa = FileName.Split(Ch);
        return Sa[Sa.Length - 1].ToLower();
    }
    /// <summary>
    /// Drops the text after the last dot: "a.b.jpg" gives "a.b", a name with no dot is returned
    /// unchanged, and ".hidden" gives "".
    /// </summary>
    public static string RemoveFileEnding(string FileName)
    {
        string Result = "";
        char[] Ch = { '.' };
        string[] Sa = FileName.Split(Ch);
        if (Sa.Length == 1)
            return FileName;
        for (int c = 0; c < Sa.Length - 1; c++)
        {
            if (c > 0)
                Result += ".";
            Result += Sa[c];
        }
        return Result;
    }
    }

    /// <summary>
    /// Values returned by CheckFileType. Unknown is also its result when classification throws.
    /// </summary>
    public enum FileType { Unknown, Video, Sound, ScreenSaver, Executable, Image, Text, Directory }
}
