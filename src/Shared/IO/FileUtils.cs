/*
 * Reads and writes files for the app. Relative names are resolved against the application root
 * first, then tried as given. Failures are turned into return values instead of exceptions:
 * writers return false, and readers return an empty array or an empty or partial list. Image
 * lookup additionally searches a skin folder, or "Phone" when no skin is set. Asset streams come
 * from the current activity's packaged assets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.App;
namespace Shared.IO
{
    public static class FileUtils
    {
        /// <summary>
        /// This is captured once when the class is initialised, so later changes to
        /// Application.RootPath are not seen by the methods that use this field.
        /// </summary>
        public static readonly string RootPath = Application.RootPath;

        public static void DeleteFile(string path)
        {
            File.Delete(path);
        }
        /// <summary>
        /// The asset is opened from the current activity's package, and the caller owns and must
        /// dispose the returned stream.
        /// </summary>
        public static Stream GetStreamFromResource(string path)
        {
            return Application.Activity.Assets.Open(path);
        }

        /// <summary>
        /// 根据 byte[] 写文件
        /// </summary>
        public static bool WriteFileByBytes(string fileName, byte[] bytes)
        {
            // Trim is assigned back to fileName, so " a.txt " is written as "a.txt", while "   "
            // becomes "" and returns false.
            if (fileName == null || (fileName = fileName.Trim()) == "")
                return false;
            FileStream fs = null;
            try
            {
                // FileMode.Create truncates an existing file. A null byte array throws inside the
                // try and yields false.
                fs = new FileStream(Path.Combine(RootPath, fileName), FileMode.Create, FileAccess.Write);
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                try
                {
                    if (fs != null)
                        fs.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 根据输入流写文件
        /// </summary>
        public static bool WriteFileByInputStream(string fileName, Stream inputStream)
        {
            // This uses the same name rule as WriteFileByBytes. The input stream is read to its
            // end but is not disposed here, so the caller keeps ownership.
            if (fileName == null || (fileName = fileName.Trim()) == "")
                return false;
            try
            {
                using (FileStream fs = new FileStream(Path.Combine(RootPath, fileName), FileMode.Create, FileAccess.Write))
                {
                    // The stream is copied in 4096-byte chunks until Read returns 0. A 10000-byte
                    // source gives writes of 4096, 4096 and 1808 bytes, with a flush after each.
                    byte[] bytes = new byte[4096];
                    int length = 0;
                    while ((length = inputStream.Read(bytes, 0, bytes.Length)) != 0)
                    {
                        fs.Write(bytes, 0, length);
                        fs.Flush();
                    }
                    fs.Close();
                    // The trimmed name is passed to RENVETOUtils.WriteLine only after the copy
                    // completes.
                    RENVETOUtils.WriteLine(fileName);
                    return true;
                }

            }
            catch
            {
                return false;
            }
        }

        public static string GetImageFilePath(string fileName)
        {
            // Search order: the name as given, then under the application root, then under
            // root/<Skin or "Phone">/name. An empty string means nothing was found or the name was
            // null.
            if (fileName == null)
                return "";

            if (File.Exists(fileName))
                return fileName;
            // This reads Application.RootPath directly rather than the cached RootPath field.
            if (File.Exists(Path.Combine(Application.RootPath, fileName)))
                return (Path.Combine(Application.RootPath, fileName));
            string filePath = null;
            // With Skin "Pad" and name "a.png", this checks root/Pad/a.png. With no skin, it
            // checks root/Phone/a.png.
            if (Application.Skin == null)
            {
                filePath = "Phone/" + fileName;
            }
            else
            {
                filePath = Application.Skin + "/" + fileName;
            }
            if (File.Exists(Path.Combine(Application.RootPath, filePath)))
                return (Path.Combine(Application.RootPath, filePath));
            return "";
        }
        public static byte[] ReadImage11111(string fileName)
        {

            string fileNameCopy = fileName;
            // The "Phone/" fallback path is used without the root, so it is resolved against the
            // process's current directory.
            fileName = "Phone/" + fileName;

            FileStream fs = null;
            try
            {
                // The root-relative copy wins. Missing files, or any exception while opening or
                // reading, give an empty array.
                if (File.Exists(Path.Combine(RootPath, fileNameCopy)))
                    fs = new FileStream(Path.Combine(RootPath, fileNameCopy), FileMode.Open, FileAccess.Read);
                else if (System.IO.File.Exists(fileName))
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                else
                    return new byte[] { };


                byte[] bytes = new byte[fs.Length];

                fs.Read(bytes, 0, bytes.Length);
                return bytes;
            }
            catch
            {
                return new byte[] { };
            }
            finally
            {
                try
                {
                    if (fs != null)
                        fs.Close();
                }
                catch
                {
                }
            }
        }



        /// <summary>
        /// Lines are read with the caller's encoding and without line terminators. A missing file
        /// gives an empty list.
        /// </summary>
        public static List<string> ReadStringList(string fileName, System.Text.Encoding encoding)
        {
            List<string> strList = new List<string>();
            StreamReader reader = null;
            try
            {
                // Path.Combine throws on a null name; the catch turns that into an empty list.
                if (File.Exists(Path.Combine(RootPath, fileName)))
                    reader = new StreamReader(Path.Combine(RootPath, fileName), encoding);
                else if (System.IO.File.Exists(fileName))
                    reader = new StreamReader(fileName, encoding);
                else
                    return strList;

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    strList.Add(line);
                }
                return strList;
            }
            catch
            {
                // strList is shared with the loop, so an error mid-read returns the lines
                // collected so far, not an empty list.
                return strList;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// 不会抛出异常
        /// </summary>
        public static byte[] ReadFile(string fileName)
        {
            FileStream fs = null;
            try
            {

                // The lookup matches ReadStringList: root-relative first, then the name as given.
                // Otherwise an empty array is returned.
                if (File.Exists(Path.Combine(RootPath, fileName)))
                    fs = new FileStream(Path.Combine(RootPath, fileName), FileMode.Open, FileAccess.Read);
                else if (System.IO.File.Exists(fileName))
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                else
                    return new byte[] { };


                // The buffer is sized from the file length, so an empty file yields a zero-length
                // array.
                byte[] bytes = new byte[fs.Length];

                fs.Read(bytes, 0, bytes.Length);
                return bytes;
            }
            catch
            {
                return new byte[] { };
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
    }
}
