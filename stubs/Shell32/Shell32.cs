// Stand-in for the Windows shell's Shell32 COM automation library, which no package registry
// serves and Mono cannot load. It holds only what Teltatro calls, and reads a .lnk file in the
// Shell Link binary format to give the path that it points to.
using System;
using System.IO;
using System.Text;

namespace Shell32
{
    public interface Shell
    {
        Folder NameSpace(object Dir);
    }

    public class ShellClass : Shell
    {
        public Folder NameSpace(object Dir)
        {
            return new Folder((string)Dir);
        }
    }

    public class Folder
    {
        private string Dir;

        public Folder(string Dir)
        {
            this.Dir = Dir;
        }

        /// <summary>
        /// null when the folder holds no such file.
        /// </summary>
        public FolderItem ParseName(string Name)
        {
            string FullName = System.IO.Path.Combine(Dir, Name);
            if (!File.Exists(FullName))
                return null;
            return new FolderItem(FullName);
        }
    }

    public class FolderItem
    {
        private string FullName;

        public FolderItem(string FullName)
        {
            this.FullName = FullName;
        }

        public object GetLink
        {
            get { return new ShellLinkObject(FullName); }
        }
    }

    public class ShellLinkObject
    {
        private const int HeaderSize = 76;
        private const uint HasLinkTargetIDList = 0x1;
        private const uint HasLinkInfo = 0x2;
        private const uint VolumeIDAndLocalBasePath = 0x1;

        private string FullName;

        public ShellLinkObject(string FullName)
        {
            this.FullName = FullName;
        }

        /// <summary>
        /// LocalBasePath followed by CommonPathSuffix from the LinkInfo structure; "" when the
        /// link holds no local path.
        /// </summary>
        public string Path
        {
            get
            {
                byte[] Data = File.ReadAllBytes(FullName);
                uint LinkFlags = BitConverter.ToUInt32(Data, 20);
                int Pos = HeaderSize;
                if ((LinkFlags & HasLinkTargetIDList) != 0)
                    Pos += 2 + BitConverter.ToUInt16(Data, Pos);
                if ((LinkFlags & HasLinkInfo) == 0)
                    return "";

                uint LinkInfoFlags = BitConverter.ToUInt32(Data, Pos + 8);
                if ((LinkInfoFlags & VolumeIDAndLocalBasePath) == 0)
                    return "";
                int LocalBasePathOffset = BitConverter.ToInt32(Data, Pos + 16);
                int CommonPathSuffixOffset = BitConverter.ToInt32(Data, Pos + 24);
                return ReadString(Data, Pos + LocalBasePathOffset) + ReadString(Data, Pos + CommonPathSuffixOffset);
            }
        }

        private static string ReadString(byte[] Data, int Start)
        {
            int End = Start;
            while (Data[End] != 0)
                End++;
            return Encoding.Default.GetString(Data, Start, End - Start);
        }
    }
}
