using System;
using System.IO;
using System.Xml.Serialization;

namespace IPHelper
{
    /// <summary>
    /// 設定檔管理程式基底
    /// </summary>
    abstract class DefaultConfigFileManager
    {
        /// <summary>
        /// 讀取設定檔
        /// </summary>
        /// <param name="configFilePath">設定檔位置</param>
        /// <param name="type">組態資料型別</param>
        /// <returns>組態資料</returns>
        protected static object DeserializeInfo(string configFilePath, Type type)
        {
            using (FileStream fs = new FileStream(configFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new XmlSerializer(type).Deserialize(fs);
            }
        }

        /// <summary>
        /// 讀取組態資訊，設定檔更改過才重新讀取
        /// </summary>
        /// <param name="fileoldchange">上次讀取時的檔案更改時間</param>
        /// <param name="configFilePath">設定檔位置</param>
        /// <param name="configInfo">目前的組態資料</param>
        /// <returns>組態資料</returns>
        protected static IConfigInfo[] LoadConfig(ref DateTime fileoldchange, string configFilePath, IConfigInfo[] configInfo)
        {
            DateTime filenewchange = File.GetLastWriteTime(configFilePath);
            if (filenewchange != fileoldchange)
            {
                // The file is read as the type of the array already held.
                configInfo = (IConfigInfo[])DeserializeInfo(configFilePath, configInfo.GetType());
                fileoldchange = filenewchange;
            }
            return configInfo;
        }

        /// <summary>
        /// 儲存組態
        /// </summary>
        public abstract bool SaveConfig();

        /// <summary>
        /// 儲存組態至設定檔，寫入失敗時拋出例外
        /// </summary>
        /// <param name="configFilePath">設定檔位置</param>
        /// <param name="configInfo">組態資料</param>
        protected static bool SaveConfig(string configFilePath, IConfigInfo[] configInfo)
        {
            using (FileStream fs = new FileStream(configFilePath, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(configInfo.GetType()).Serialize(fs, configInfo);
            }
            return true;
        }
    }
}
