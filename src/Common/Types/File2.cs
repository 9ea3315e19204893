using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;

namespace EvsaZa.Common.Types
{
    /// <summary>
    /// Contains an assortment of static functions for manipulating and working with <see cref="System.IO.File"/> objects.
    /// </summary>
    public static class File2
    {
        /// <summary>
        /// Deletes files contained within another directory, provided those files use any of the file extensions provided,
        /// and returns the names of the files that could not be deleted.
        /// </summary>
        public static StringCollection DeleteWithExtensions(string startDirectory, bool recurseSubdirectories, bool failOnError, params string[] fileExtensions)
        {
            StringCollection returnValue = new StringCollection();
            DirectoryInfo directoryInfo = new DirectoryInfo(startDirectory);
            string searchPattern;

            foreach (string fileExtension in fileExtensions)
            {
                if (fileExtension.Equals("*"))
                {
                    searchPattern = "*";
                }
                else
                {
                    // Extensions are given without the period. "*" matches every file. With the
                    // Windows pattern rules, a three-letter extension also matches longer ones
                    // that start with it.
                    searchPattern = "*." + fileExtension;
                }
                FileInfo[] fileList = directoryInfo.GetFiles(searchPattern,
                    (recurseSubdirectories ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly));
                foreach (FileInfo file in fileList)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception)
                    {
                        // With failOnError, the first failure aborts the loop. Files already
                        // deleted stay deleted.
                        if (failOnError)
                            throw;
                        // If an extension is listed twice, a file that cannot be deleted is found
                        // again and recorded again.
                        returnValue.Add(file.FullName);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Extracts and returns the specified bytes from a file whose name is specified.  If the length specified
        /// exceeds the length of the file, then all of the remainder of the file will be returned.
        /// </summary>
        public static byte[] GetBytesFromFile(string file, int startPosition, int length)
        {
            byte[] returnValue;
            BinaryReader binaryReader = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read));

            try
            {
                binaryReader.BaseStream.Seek(startPosition, SeekOrigin.Begin);
                // ReadBytes stops at end of file, so the array can be shorter than length. It is
                // empty if the seek went past the end.
                returnValue = binaryReader.ReadBytes(length);
            }
            finally
            {
                // Closing the reader also closes the FileStream it wraps.
                binaryReader.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the non-period portion of a filename's extension.
        /// </summary>
        public static string GetExtensionFromFilename(string filename)
        {
            string returnValue = "";
            char[] splitCharacters = { '.' };
            string[] arrayOfStrings;
            
            if (filename == null)
                return returnValue;

            arrayOfStrings = filename.Split(splitCharacters);
            // Only the text after the last period counts. "archive.tar.gz" gives "gz", ".config"
            // gives "config", and a name with no period or ending in a period gives "".
            if (arrayOfStrings.Length != 1)
            {
                if (arrayOfStrings[arrayOfStrings.Length - 1] != null)
                    returnValue = arrayOfStrings[arrayOfStrings.Length - 1];
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the portion of <see cref="filename"/> before its period (filename without the extension).
        /// </summary>
        public static string GetNameFromFilename(string filename)
        {
            if (filename == null)
                return "";
            int indexOfLastPeriod = filename.LastIndexOf(".");
            if (indexOfLastPeriod <= -1)
                return filename;
            // Only the last period splits, so "archive.tar.gz" gives "archive.tar".
            return filename.Substring(0, indexOfLastPeriod);
        }

        /// <summary>
        /// This routine replaces an existing extension with a new extension.  If no existing extension is present,
        /// the new extension is simply appended onto the end of the filename.  If the <see cref="newExtension"/>
        /// parameter is ommitted or passed with a <see cref="String.Empty"/> or <see langword="null"/> value, the
        /// old extension is simply removed.  
        /// </summary>
        public static string ChangeExtensionOfFilename(string filename, string newExtension)
        {
            if (filename == null)
                return "";
            string oldExtension = GetExtensionFromFilename(filename);
            string returnValue;
            if (oldExtension.Equals(""))
            {
                returnValue = filename;
            }
            else
            {
                // The old extension ends the string, so its last occurrence is the trailing one.
                // Minus one also drops the period: "report.txt" gives index 7, so Substring(0, 6)
                // is "report".
                int indexOfExtension = filename.LastIndexOf(oldExtension);
                returnValue = filename.Substring(0, indexOfExtension - 1);
            }
            // A name ending in a period has an empty extension and keeps its period above.
            // Here "report." becomes "report" (or "report.csv" below), and an empty remaining name stays empty.
            if (returnValue.EndsWith(".", StringComparison.Ordinal))
                returnValue = returnValue.Substring(0, returnValue.Length - 1);
            if (!string.IsNullOrEmpty(newExtension))
            {
                returnValue += "." + newExtension;
            }
            return returnValue;
        }

        /// <summary>
        /// Writes all bytes of the byte array to a file whose name is specified.
        /// </summary>
        public static void WriteBytesToFile(string file, byte[] bytes)
        {
            // FileMode.Create replaces any existing file, so leftover bytes from a longer old file
            // do not remain.
            BinaryWriter binaryWriter = new BinaryWriter(new FileStream(file, FileMode.Create, FileAccess.Write));
            try
            {
                binaryWriter.Write(bytes);
            }
            finally
            {
                binaryWriter.Close();
            }
        }

        /// <summary>
        /// Sets a temporary folder for retrieving files. This function will return a string to that
        /// location. If <see cref="parentFolder"/> is <see langword="null"/>, the folder will be placed in the current user's temporary directory (<see cref="Path.GetTempPath"/>).
        /// If <see cref="uniqueFolder"/> is set to <see langword="true"/>, this function will return a new folder with the name <see cref="folderName"/> with
        /// a subfolder that represents the exact time the function was called inside, potentially allowing multiple iterations of temporary folders to exist.
        /// <para>If this function ends up being used more than once within a millisecond at any time, there may be chance that muliple iterations of a temporary folder
        /// may have the same name, if so, one folder will be used for temporary files.</para>
        /// </summary>
        public static string SetTemporaryFolder(string parentFolder, string folderName, bool uniqueFolder)
        {
            if (parentFolder == null)
                parentFolder = Path.GetTempPath();
            string folderDirectory;

            if (uniqueFolder)
            {
                DateTime dateTimeNow = DateTime.Now;
                // The sub-folder name is local date, time and milliseconds, in three groups
                // separated by periods.
                string subFolderName = string.Format("{0}{1}{2}.{3}{4}{5}.{6}", dateTimeNow.Year,
                    String2.FormatInteger(dateTimeNow.Month, 2), String2.FormatInteger(dateTimeNow.Day, 2),
                    String2.FormatInteger(dateTimeNow.Hour, 2), String2.FormatInteger(dateTimeNow.Minute, 2),
                    String2.FormatInteger(dateTimeNow.Second, 2), String2.FormatInteger(dateTimeNow.Millisecond, 3));
                folderDirectory = string.Format(@"{0}\{1}\{2}", parentFolder, folderName, subFolderName);
            }
            else
            {
                folderDirectory = string.Format(@"{0}\{1}", parentFolder, folderName);
                if (Directory.Exists(folderDirectory))
                    return folderDirectory;
            }

            // CreateDirectory returns the existing folder if it is already there, so calls in the
            // same millisecond share one folder instead of failing.
            DirectoryInfo directoryInfo = Directory.CreateDirectory(folderDirectory);
            return directoryInfo.FullName;
        }

        /// <summary>
        /// Removes the temporary folder specified by the combination of <see cref="parentFolder"/> and <see cref="folderName"/> and deletes all of its contents.
        /// This function behaves the same as <see cref="SetTemporaryFolder"/> with the <see cref="SetTemporaryFolder.uniqueFolder"/> parameter as <see langword="false"/>.
        /// </summary>
        public static void RemoveTemporaryFolder(string parentFolder, string folderName)
        {
            string folderDirectory = @"{0}\{1}";
            if (parentFolder == null)
                parentFolder = Path.GetTempPath();
            folderDirectory = string.Format(folderDirectory, parentFolder, folderName);
            // Recursive delete. It throws if the folder does not exist.
            Directory.Delete(folderDirectory, true);
        }

        public static void AddAttribute(string file, FileAttributes attribute)
        {
            if (string.IsNullOrEmpty(file))
                return;

            FileAttributes fileAttribute = File.GetAttributes(file);
            if ((fileAttribute & attribute) != attribute)
            {
                fileAttribute = fileAttribute | attribute;
            }
            // Attributes are written back even when nothing changed.
            File.SetAttributes(file, fileAttribute);
        }

        public static void RemoveAttribute(string file, FileAttributes attribute)
        {
            if (string.IsNullOrEmpty(file))
                return;

            FileAttributes fileAttribute = File.GetAttributes(file);
            // XOR flips bits, so it runs only when every requested bit is set. That way it clears
            // them and never turns on a missing one. If a combined value is only partly present,
            // nothing is removed.
            if ((fileAttribute & attribute) == attribute)
            {
                fileAttribute = fileAttribute ^ attribute;
            }
            File.SetAttributes(file, fileAttribute);
        }

        /// <summary>
        /// Moves a file located at <see cref="file"/> to the local computer's recycle bin, where it can be recovered until it is permanently deleted.
        /// Returns <see langword="true"/> if the file was deleted, otherwise, <see langword="false"/>.
        /// <para>Note: this function cannot delete read-only files.</para>
        /// </summary>
        public static bool MoveToTrash(string file, bool showConfirm)
        {
            UIOption usrUIOpt = showConfirm ? UIOption.AllDialogs : UIOption.OnlyErrorDialogs;
            try
            {
                // ThrowException turns a cancelled dialog into OperationCanceledException, which
                // is reported as false. Other failures, such as a missing file, still propagate.
                FileSystem.DeleteFile(file, usrUIOpt, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
                return true;
            }
            catch (OperationCanceledException) 
            {
                return false;
            }
        }

        /// <summary>
        /// If setting a file name, this method will remove characters that would cause an error, and replace any
        /// with underlines. If keepSpaces is false, then spaces will be replaced with underlines as well.
        /// </summary>
        public static string GetValidFileName(string name, bool keepSpaces)
        {
            string _name = null;

            if (!string.IsNullOrEmpty(name))
            {
                name = name.Replace(':', '_');
                if (!keepSpaces)
                    name = name.Replace(' ', '_');
                // replace any illegal characters with underscores
                string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
                string invalidPattern = string.Format(@"[{0}]", invalidChars);
                _name = Regex.Replace(name, invalidPattern, "_");
            }

            // Null or empty input returns null, not an empty string.
            return _name;
        }

        public static void CopyDirectory(string src, string dst)
        {
            if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(dst))
                return;

            string[] filesAndFolders;
            // A trailing separator lets child names be appended by plain concatenation.
            if (dst[dst.Length - 1] != Path.DirectorySeparatorChar)
                dst += Path.DirectorySeparatorChar;
            // The destination is created even when the source is empty, so the folder tree is
            // copied exactly.
            if (!Directory.Exists(dst)) 
                Directory.CreateDirectory(dst);
            filesAndFolders = Directory.GetFileSystemEntries(src);
            foreach (string folderOrFile in filesAndFolders)
            {
                string destination = dst + Path.GetFileName(folderOrFile);
                if (Directory.Exists(folderOrFile))
                {
                    CopyDirectory(folderOrFile, destination);
                }
                else
                {
                    // Existing destination files are overwritten. Files that exist only in the
                    // destination are left in place.
                    File.Copy(folderOrFile, destination, true);
                }
            }
        }
    }
}
