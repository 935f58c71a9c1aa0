/*
 * Provides filesystem path helpers: the program folder, a per-machine data folder, unique
 * temporary file paths, filename sanitising, recursive directory copy and directory emptying.
 */
using System;
using System.IO;
using System.Reflection;

namespace DRScannerAdministrationTool.Utility
{
    public class Dir
    {
        public static string ProgramDir
        {
            get
            {
                // A trailing backslash is appended so callers can concatenate a file name
                // directly.
                return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\";
            }
        }

        public static string SaveDataFileDir
        {
            get
            {
                // The folder under the common application data directory is created on first
                // access; if that fails, the error is logged and an empty string is returned.
                try
                {
                    string path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    // The trailing separator in the combined part makes the returned path end with
                    // a backslash.
                    path = System.IO.Path.Combine(path, @"Example Vendor" + "\\" + "DRAdminTool" + "\\");
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    return path;
                }
                catch (System.Exception ex)
                {
                    Program.WriteLogException(ex);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Creates a new randomly named folder in the temp directory and returns a path for a file
        /// inside it. Only the folder is created on disk, never the file.
        /// </summary>
        public static string CreateTempFileName(string extension)
        {
            string path = System.IO.Path.GetTempPath();

            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            path += System.IO.Path.GetRandomFileName();

            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            // A name from GetRandomFileName never ends with a backslash, so this check always
            // appends one.
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            path += System.IO.Path.GetRandomFileName();
            // GetRandomFileName already supplies a random three-character extension, and this
            // replaces it; "txt" and ".txt" give the same result.
            path = System.IO.Path.ChangeExtension(path, extension);

            return path;
        }

        public static string TranslateToSafeFileName(string strSafeFileName)
        {
            // Replaces each of the nine characters reserved in Windows file names with an
            // underscore; other characters are left unchanged.
            return strSafeFileName.Replace('\\', '_').Replace('/', '_').Replace('*', '_').Replace(':', '_').Replace('?', '_').Replace('<', '_').Replace('>', '_').Replace('"', '_').Replace('|', '_');
        }

        /// <summary>
        /// Unlike the copy helper in TorvidexInfoLog, this version copies the source folder's
        /// attributes even when the destination already exists.
        /// </summary>
        public static void CopyDirectory(string sourceDirName, string destDirName)
        {
            if (!System.IO.Directory.Exists(destDirName))
            {
                System.IO.Directory.CreateDirectory(destDirName);
            }
            //Copy the attributes of the folder.
            System.IO.File.SetAttributes(destDirName, System.IO.File.GetAttributes(sourceDirName));

            // Appending the separator lets file and subfolder names be joined with plain
            // concatenation below.
            if (destDirName[destDirName.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                destDirName = destDirName + System.IO.Path.DirectorySeparatorChar;

            string[] files = System.IO.Directory.GetFiles(sourceDirName);
            foreach (string file in files)
            {
                // Passing true overwrites destination files that already have the same name.
                System.IO.File.Copy(file, destDirName + System.IO.Path.GetFileName(file), true);
            }

            string[] dirs = System.IO.Directory.GetDirectories(sourceDirName);
            foreach (string dir in dirs)
            {
                //Subfolders are copied by recursion.
                CopyDirectory(dir, destDirName + System.IO.Path.GetFileName(dir));
            }
        }

        public static void Delete_all_files(string DirectoryName)
        {
            // Deletes every file and subdirectory inside the folder but keeps the folder itself.
            DirectoryInfo downloadDirectory = new DirectoryInfo(DirectoryName);
            var files = downloadDirectory.EnumerateFiles();
            foreach (FileInfo file in files)
            {
                file.Delete();
            }

            var directories = downloadDirectory.EnumerateDirectories();
            foreach (DirectoryInfo dir in directories)
            {
                // Passing true deletes each subdirectory together with all of its contents.
                dir.Delete(true);
            }
        }
    }
}
