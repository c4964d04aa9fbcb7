using System;
using System.Collections;
using System.IO;//(for Directory class) 
using Teltatro;

namespace Teltatro
{
	/// <summary>
	/// Summary description for JSearchPaths.
	/// </summary>
	public class JSearchPaths
	{
		public static Hashtable Directories = new Hashtable();
		
		//var= añadea os overrides de paths (ex. Model\\path)
		public static bool AddSearchDir(string Name,string DirToFind)
		{	
			// Leading and trailing separators are stripped first so the name can be appended after
			// a separator without doubling it; a folder that exists as given keeps its leading ones.
			DirToFind=RemoveDirSepChar(DirToFind);

			// An existing folder is registered as given; only otherwise is it tried under each
			// registered folder, and the first match in Hashtable order wins.
			if(JDirectory.DirectoryExists(DirToFind)){Directories[Name]=DirToFind;  return true;}

			// Writing to Directories inside this loop only happens right before returning, so the
			// enumeration is never continued after a change.
			foreach( DictionaryEntry DE in JSearchPaths.Directories )
			{
				string FullDir=((string)DE.Value)+Path.DirectorySeparatorChar+DirToFind;
				
				if(JDirectory.DirectoryExists(FullDir)){Directories[Name]=FullDir; return true;}
			}
			return false;
		}

		public static void SetHomeFromDebugRelease()
		{
			// The start folder is expected to sit two levels below the home folder, e.g.
			// Teltatro/bin/Debug gives Teltatro.
			string Dir=System.Windows.Forms.Application.StartupPath;//Teltatro/bin/debug-release
			string ParentDir=Directory.GetParent(Dir).ToString();//Teltatro/bin
			string ParentParentDir=Directory.GetParent(ParentDir).ToString();//Teltatro/
			Directories["Home"]=ParentParentDir;
		}

		public static void RemoveSearchDir(string Name)
		{
			Directories.Remove(Name);
		}

		public static ArrayList GetDirs()
		{
			ArrayList DirList=new ArrayList();
			// Home and StartupPath both fall back to the start folder when not registered, so it
			// can appear twice in the list.
			if(!Directories.Contains("Home")){DirList.Add(System.Windows.Forms.Application.StartupPath);}
			if(!Directories.Contains("StartupPath")){DirList.Add(System.Windows.Forms.Application.StartupPath);}

			foreach( DictionaryEntry DE in Directories )
			{DirList.Add(DE.Value);}

			return DirList;
		}

		//var= devolve o path
		public static string GetDir(string JFileDirName)
		{
			// A registered entry overrides the Home and StartupPath fallbacks below.
			if(Directories.Contains(JFileDirName)){return (string)Directories[JFileDirName];}
			
			if( JFileDirName == "Home"){return System.Windows.Forms.Application.StartupPath;}
			if( JFileDirName == "StartupPath"){return System.Windows.Forms.Application.StartupPath;}
			
			// Any other unregistered name is an error rather than a null result.
			throw new Exception(JFileDirName+" is not a registered Directory in JFile");
		}

		public static void OutDirectorys()
		{
			ArrayList ALDirs=GetDirs();
			J.LOG("JFile-Directorys: ");
			foreach( String DirS in ALDirs )
			{J.LOG(DirS);}
			J.LOG("");
		}

		//Se un dirstring remata ou empeza por "/",  "\\" ou Path.DirectorySeparatorChar, 
		//hai que eliminar os ditos caracteres para consistencia.
		private static string RemoveDirSepChar(string S)
		{
			// Each loop strips one kind of separator per pass and repeats, so mixed runs such as
			// "/\\/a" are fully removed; an empty string ends the loop.
			bool Rept=true;
			do
			{
				Rept=false;
				if(S.Length==0 || JDirectory.DirectoryExists(S)){break;}
				char firstChar=S[0];

				if(firstChar=='/')
				{S=S.TrimStart('/'); Rept=true;}
				else if(firstChar=='\\')
				{S=S.TrimStart('\\'); Rept=true;}
				else if(firstChar==Path.DirectorySeparatorChar)
				{S=S.TrimStart(Path.DirectorySeparatorChar); Rept=true;}
			} while(Rept);			
			//---------
			Rept=true;
			do
			{
				Rept=false;
				if(S.Length==0){break;}
				char lastChar= S[S.Length-1];

				if(lastChar=='/')
				{S=S.TrimEnd('/'); Rept=true;}
				else if(lastChar=='\\')
				{S=S.TrimEnd('\\'); Rept=true;}
				else if(lastChar==Path.DirectorySeparatorChar)
				{S=S.TrimEnd(Path.DirectorySeparatorChar); Rept=true;}
			} while(Rept);

			return S;
		}
	}
}
