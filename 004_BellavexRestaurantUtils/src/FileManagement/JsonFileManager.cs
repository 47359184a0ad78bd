using System;
using System.IO;
using System.Text;

namespace Bellavex.Restaurant.Utils.FileManagement
{
    public class JsonFileManager
    {
        /// <summary>
        /// Intern Reading from json file in utf8 format.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string JsonFileReader(string fileName, string filePath = "")
        {
            // The folder comes from the first command-line argument, the program's own path, not
            // the current working directory. An empty filePath is skipped by Path.Combine, so the
            // file is then looked up directly in that folder.
            using (StreamReader fileReader = new StreamReader(Path.Combine(Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]), filePath, fileName), Encoding.UTF8))
            {
                return fileReader.ReadToEnd();
            }
        }
    }
}
