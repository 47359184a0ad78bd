/*
 * Keeps settings in one JSON file under the machine-wide application data folder; the constructor
 * fixes the path and creates the folder. CreateConfig writes the whole file. GetConfig and
 * SetConfig parse it again on each call and find keys by name at any depth through FindTokens.
 * SetConfig needs the file to exist.
 */
using Newtonsoft.Json.Linq;
using SharedConfig.Results;
using System;
using System.IO;

namespace SharedConfig
{
    public class ConfigManagement
    {
        private readonly string _filePath;

        public bool IsConfigFileExists()
        {
            return File.Exists(_filePath);
        }

        public ConfigManagement()
        {
            var configPath = Path.Combine(Environment
                                            .GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                           "BellavexRestaurantPrinterServiceConfiguration");

            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }
            _filePath = Path.Combine(configPath, "Config.json");
        }

        /// <summary>
        /// Returns null data when the file is missing, and an empty string when no property has the
        /// key. When several do, the last match's text is returned.
        /// </summary>
        public DataResult<string> GetConfig(string key)
        {
            string data = "";
            if (!File.Exists(_filePath))
                return new SuccessDataResult<string>(null);

            JObject all = JObject.Parse(File.ReadAllText(_filePath));
            try
            {
                foreach (var token in all.FindTokens(key))
                {
                    data = token.ToString();
                }
            }
            catch (Exception)
            {
                return new SuccessDataResult<string>(null);
            }


            return new SuccessDataResult<string>(data);
        }
        public Result SetConfig(string key, object value)
        {
            JObject all = JObject.Parse(File.ReadAllText(_filePath));
            // Every matching property is overwritten. Each match must be a primitive value,
            // because the cast to JValue throws on an object or array.
            foreach (var token in all.FindTokens(key))
            {
                ((JValue)token).Value = value;
            }

            // CreateText truncates the file, so the whole tree is written back without
            // indentation.
            using (var writer = File.CreateText(_filePath))
            using (var jsonWriter = new Newtonsoft.Json.JsonTextWriter(writer))
            {
                all.WriteTo(jsonWriter);
            }
            return new SuccessResult();
        }
        public void CreateConfig(object keyValuePair)
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(keyValuePair);
            File.WriteAllText(_filePath, json);
        }
    }
}
