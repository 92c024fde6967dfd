/*
 * Extracts a zip archive with SharpZipLib into a target folder, building each output path by plain
 * string concatenation of the folder and the entry name. IsInsideFolder resolves that path first
 * and skips entries that would land outside the folder, for example ones climbing out with "..".
 * The archive can be deleted afterwards whether or not extraction succeeded.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
public class ZIP
{
    private static bool IsInsideFolder( string folderPath, string entryName )
    {
        // An empty folder means the current directory. Because paths are joined without a
        // separator, the target folder is expected to end with one, e.g. "out/" plus "a.txt".
        string basePath = Path.GetFullPath( string.IsNullOrEmpty(folderPath) ? "." + Path.DirectorySeparatorChar : folderPath );
        string fullPath = Path.GetFullPath( folderPath + entryName );
        // Ordinal prefix comparison of the two resolved paths.
        return fullPath.StartsWith( basePath, StringComparison.Ordinal );
    }
    public static bool UnZipFiles( string zipFilePath, string unZipTargetFolderPath, string password, bool isDeleteZipFile )
    {
        bool bResult = false;
        if( File.Exists( zipFilePath ) == true )
        {         
            ZipInputStream zipInput = new ZipInputStream(File.OpenRead(zipFilePath));
            // A null or empty password leaves the stream without one.
            if(password != null)
            {
                if (password != string.Empty) { zipInput.Password = password; }
            }
           
            try
            {
                ZipEntry zipEntry;
                while ((zipEntry = zipInput.GetNextEntry()) != null)
                {
                    if (!IsInsideFolder(unZipTargetFolderPath, zipEntry.Name))
                        continue;

                    string directoryPath = Path.GetDirectoryName(zipEntry.Name);
                    string fileName = Path.GetFileName(zipEntry.Name);
                    // Every entry, including plain directory entries, has its directory created;
                    // only entries with a file name get a file written.
                    DirectoryInfo info = Directory.CreateDirectory(unZipTargetFolderPath + directoryPath);

                    if (fileName != string.Empty)
                    {

                        FileStream target = File.Create(unZipTargetFolderPath + zipEntry.Name);

                        int readBytes = 2048;
                        byte[] data = new byte[2048];

                        while (true)
                        {
                            // The loop copies 2048-byte chunks until Read returns 0 at the end of
                            // the entry.
                            readBytes = zipInput.Read(data, 0, data.Length);
                            if (readBytes > 0) { target.Write(data, 0, readBytes); }
                            else { break; }
                        }

                        target.Close();
                    }
                }
                bResult = true;
            }
            catch 
            {
                // Any exception fails the whole call, but files already written stay on disk.
                bResult = false;
            }
            finally
            { 
                zipInput.Close();  
            }
            // Zip파일 삭제유무
            if (isDeleteZipFile)
            {
                // Deletion failures are ignored and do not change the result.
                try { File.Delete(zipFilePath); }
                catch { }
            }
        }
        // False when the zip file does not exist.
        return bResult;
    }
}
