/*
 * Keeps JSON in the file at Path through System.IO.File: Read loads it whole, Write replaces its
 * contents and Delete removes it.
 */
using System.IO;

namespace Assets.Scripts.Model
{
    public class FileJsonLayer:JsonIoLayer
    {
        public string Path;

        public string Read()
        {
            return File.ReadAllText(Path);
        }

        public void Write(string json)
        {
            File.WriteAllText(Path, json);
        }

        public void Delete()
        {
            File.Delete(Path);
        }
    }
}
