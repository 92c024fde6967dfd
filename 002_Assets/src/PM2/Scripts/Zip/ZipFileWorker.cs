/*
 * Runs on a Loom worker thread and extracts a list of zip files into persistentDataPath one after
 * another. The field result is the index of the next zip to extract. The constructor sets its
 * starting value, ExecuteThreadedWork advances it, and AbortThreadedWork stops the loop between
 * entries. Status text reaches the main thread through UnZipMessage.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.IO;
using Frankfort.Threading;
using Frankfort.Threading.Platform;

public class ZipFileWorker : Frankfort.Threading.IThreadWorkerObject
{
	bool isAborted;
	int result;
	bool isSleepInactive;

	List<AssetBundleManager.ZIPFileInfo> _zipFileInfo;
	string dataPath = Application.persistentDataPath;
	/// <summary>
	/// One 4096-byte buffer reused for every read, so an instance must not extract two zips at
	/// once.
	/// </summary>
	byte[] dataBuf = new byte[4096];

	/// <summary>
	/// Moves the start index past recorded entries whose zip file is missing, stopping at the first
	/// recorded entry whose file exists. Unrecorded entries are stepped over without being counted.
	/// For example, A and B recorded with no file, then C recorded with a file, gives a start index
	/// of 2.
	/// </summary>
	public ZipFileWorker(List<AssetBundleManager.ZIPFileInfo> info,AssetbundleVersion clientVersion,bool sleepInactive)
	{
		isSleepInactive = sleepInactive;

		_zipFileInfo = info;
		
		foreach( var i in _zipFileInfo)
		{
			if(clientVersion.dicABVersion.ContainsKey(Path.GetFileNameWithoutExtension(i.name)))
			{
				if( File.Exists(i.name) ==false)
				{
					result++;
				}
				else
					break;
			}
		}
	}
		
	static ThreadDispatchDelegate ok;
		
	static ThreadDispatchDelegate ol;

	/// <summary>
	/// UnZipFiles returns false only when the zip file is missing, so a missing file makes this
	/// loop retry the same entry about once a second until it is aborted.
	/// </summary>
	public void ExecuteThreadedWork()
	{
		//사용하고 있지않는 스레드 슬립시키기
		while(_zipFileInfo.Count > result && isAborted ==false)
		{
			if( isSleepInactive)
			{
				Loom.SleepOrAbortIfUnityInactive();
			}

			AssetBundleManager.ZIPFileInfo _info = _zipFileInfo[result];

			if( UnZipFiles(dataPath + "/" ,_info ,null,true))
			{
				result++;
			}
			else
			{
				Loom.WaitForSeconds(1.0f);
				Loom.DispatchToMainThread(delegate()
				{
					AssetBundleManager.UnZipMessage = string.Empty;

				},
				true,
				true);
			}
		}

		// Clears the status text once every entry is done or the work is aborted.
		Loom.DispatchToMainThread(delegate()
		{
			AssetBundleManager.UnZipMessage = string.Empty;
		},
		true,
		true);
	}

	public void AbortThreadedWork()
	{
		isAborted = true;
	}

	/// <summary>
	/// Entries whose file name has no '.' are skipped, as are entries that resolve outside the
	/// target folder. Each kept entry is copied in chunks of up to 4096 bytes. The zip is deleted
	/// afterwards when asked, and a failed delete is ignored.
	/// </summary>
	public bool UnZipFiles(string unZipTargetFolderPath,AssetBundleManager.ZIPFileInfo _info, string password, bool isDeleteZipFile)
	{		
		if( File.Exists(_info.name) == false)
			return false;

		Loom.DispatchToMainThread(delegate()
		{
		},
		true,
		true);

		Loom.DispatchToMainThread(delegate()
		{
			AssetBundleManager.UnZipMessage = Path.GetFileNameWithoutExtension(_info.name) + " 설치중...";
		},
		true,
		true);

		
		ZipInputStream s = new ZipInputStream(File.OpenRead(_info.name));
		
		if (password != null && password != String.Empty)
		{
			s.Password = password;
		}

		int cnt = _info.cnt;
		int n = 0;
	
		
		ZipEntry theEntry;
		while ((theEntry = s.GetNextEntry()) != null)
		{

			string directoryName = theEntry.Name.Replace("\\", "/");
			string pathToCreate = Path.GetDirectoryName(directoryName);
			pathToCreate = pathToCreate.Replace("\\", "/");
			string fileName = Path.GetFileName(directoryName);

			if ( !fileName.Contains("."))
				continue;

			// An entry such as "../x.dat" resolves outside the target folder and is skipped.
			if ( !IsInsideFolder(unZipTargetFolderPath, unZipTargetFolderPath + directoryName))
				continue;

			DirectoryInfo info = Directory.CreateDirectory(unZipTargetFolderPath + pathToCreate);

			if (fileName != String.Empty)
			{
				FileStream fout = File.Create(unZipTargetFolderPath + directoryName);
			
				int outputBufferLength = 0;
				while (true)
				{
					outputBufferLength = s.Read(dataBuf, 0, dataBuf.Length);
					if (outputBufferLength > 0)
					{
						fout.Write(dataBuf, 0, outputBufferLength);
						fout.Flush();
					}
					else
					{
						break;
					}
				}

				n++;
				
				fout.Close();
				fout.Dispose();
			}
		}
		
		s.Close();

		s.Dispose();

		if ( isDeleteZipFile)
		{
		    try
		    {
		        File.Delete(_info.name);
		    }
		    catch {}
		}
		
		return true;
	}

	/// <summary>
	/// A trailing separator is added to the base path so that "/data/app" does not match
	/// "/data/app2/...". The comparison is ordinal.
	/// </summary>
	private static bool IsInsideFolder(string folderPath, string targetPath)
	{
		string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." : folderPath);
		if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			baseFull += Path.DirectorySeparatorChar;
		string targetFull = Path.GetFullPath(targetPath);
		return targetFull.StartsWith(baseFull, StringComparison.Ordinal);
	}
}
