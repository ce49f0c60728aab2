/*
 * Keeps the IP entries in static state: the static constructor records the config file's last
 * write time and deserializes an IPConfigInfo[] from it, LoadConfig passes that time by reference
 * along with the path and the current array to the base loader and stores what comes back, and
 * SaveConfig writes the array back to the same path.
 */
using System;
using System.IO;

namespace IPHelper
{
    /// <summary>
    /// IP 設定檔管理程式
    /// </summary>
    class IPConfigFileManager : DefaultConfigFileManager
    {   //建構式，讀預設組態
        static IPConfigFileManager()
        {
            // Any failure during the initial read is swallowed, so an unreadable or malformed file
            // leaves m_ConfigInfo null.
            try
            {
                m_fileoldchange = File.GetLastWriteTime(IPConfigFileManager.ConfigFilePath);
                m_ConfigInfo = (IPConfigInfo[])DefaultConfigFileManager.DeserializeInfo(IPConfigFileManager.ConfigFilePath, typeof(IPConfigInfo[]));
            }
            catch { }
        }
        
        //定義檔案路徑，組態資料，和檔案上次更改時間
        public static string filename;
        private static IPConfigInfo[] m_ConfigInfo;
        private static DateTime m_fileoldchange;


        /// <summary>
        /// 組態資料
        /// </summary>
        public static IConfigInfo[] ConfigInfo 
        { 
            get { return m_ConfigInfo; } 
            // The cast throws InvalidCastException unless the assigned array really is an
            // IPConfigInfo[]; null passes through unchanged.
            set { m_ConfigInfo = (IPConfigInfo[])value; } 
        }


        /// <summary>
        /// 設定檔位置 
        /// </summary>
        public static string ConfigFilePath
        {
            get {
                // The path is built once from the application base directory, so C:\App\ gives
                // C:\App\IPList.Config; a value assigned to filename before the first read is used
                // instead.
                if (filename == null)
                { filename = AppDomain.CurrentDomain.BaseDirectory + @"IPList.Config"; }
                return filename;
            }
        }

        /// <summary>
        /// 讀取組態資訊
        /// </summary>
        public static IPConfigInfo[] LoadConfig()
        {
            // The timestamp is passed by ref so the base loader can update it for the next call.
            ConfigInfo = DefaultConfigFileManager.LoadConfig(ref m_fileoldchange, IPConfigFileManager.ConfigFilePath,ConfigInfo);
            return ConfigInfo as IPConfigInfo[];
        }

        /// <summary>
        /// 儲存組態
        /// </summary>
        public override bool SaveConfig()
        { return SaveConfig(ConfigFilePath, ConfigInfo); }
    }
}
