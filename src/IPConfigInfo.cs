/*
 * Holds one named IP setup: a name, two sets of address, subnet mask and gateway strings, two DNS
 * strings, and flags for getting the IP and DNS automatically. Each value is a string or bool
 * stored exactly as given, with no parsing or checking. ToString returns the name, so the object
 * shows by its name wherever it is converted to text.
 */
using System;
using System.Xml.Serialization;

namespace IPHelper
{
    /// <summary>
    /// IP 記錄檔
    /// </summary>
    [Serializable()]
    public class IPConfigInfo : IConfigInfo
    {
        /// <summary>
        /// 建構【IP 記錄資料】
        /// </summary>
        /// <param name="Name">名稱</param>
        /// <param name="IPAddress1">IP位址1</param>
        /// <param name="Subnet1">子遮罩1</param>
        /// <param name="Gateway1">通訊閘1</param>
        /// <param name="IPAddress2">IP位址2</param>
        /// <param name="Subnet2">子遮罩2</param>
        /// <param name="Gateway2">通訊閘2</param>
        /// <param name="DNS1">DNS位址1</param>
        /// <param name="DNS2">DNS位址2</param>
        /// <param name="AutoIP">自動取得IP</param>
        /// <param name="AutoDNS">自動取得DNS</param>
        public IPConfigInfo(string Name, string IPAddress1, string Subnet1, string Gateway1, string IPAddress2, string Subnet2, string Gateway2, string DNS1, string DNS2, bool AutoIP, bool AutoDNS)
        {
            // Arguments arrive in a different order from these assignments: the second address,
            // subnet and gateway come before both DNS values. Callers must therefore pass DNS1 in
            // the eighth position, for example ("Office", ip1, mask1, gw1, ip2, mask2, gw2, dns1,
            // dns2, false, false).
            _name1 = Name;
            _ipAddress1 = IPAddress1;
            _subnet1 = Subnet1;
            _gateway1 = Gateway1;
            _dns1 = DNS1;
            _ipAddress2 = IPAddress2;
            _subnet2 = Subnet2;
            _gateway2 = Gateway2;
            _dns2 = DNS2;
            _autoIP = AutoIP;
            _autoDNS = AutoDNS;
        }

        /// <summary>
        /// This constructor leaves every string null and both flags false. Serializers such as
        /// XmlSerializer need this public parameterless form to create the object before they fill
        /// in its public properties.
        /// </summary>
        public IPConfigInfo()
        {}

        #region 成員定義
        /// <summary>
        /// These backing fields hold the raw values; the fields ending in 1 and 2 pair up as the
        /// first and second address sets.
        /// </summary>
        private string _name1;
        private string _ipAddress1;
        private string _subnet1;
        private string _gateway1;
        private string _dns1;
        private string _name2;
        private string _ipAddress2;
        private string _subnet2;
        private string _gateway2;
        private string _dns2;
        /// <summary>
        /// Both flags stay false unless a constructor argument or a setter changes them.
        /// </summary>
        private bool _autoIP;
        private bool _autoDNS;

        #endregion

        /// <summary>
        /// 名稱
        /// </summary>
        public string Name
        {
            get { return _name1; }
            set { _name1 = value; }
        }

        /// <summary>
        /// IP 位址
        /// </summary>
        public string IPAddress1
        {
            get { return _ipAddress1; }
            set { _ipAddress1 = value; }
        }

        /// <summary>
        /// 子遮罩
        /// </summary>
        public string Subnet1
        {
            get { return _subnet1; }
            set { _subnet1 = value; }
        }

        /// <summary>
        /// 通訊閘
        /// </summary>
        public string Gateway1
        {
            get { return _gateway1; }
            set { _gateway1 = value; }
        }

        /// <summary>
        /// DNS位址
        /// </summary>
        public string DNS1
        {
            get { return _dns1; }
            set { _dns1 = value; }
        }
        
        /// <summary>
        /// IP2 位址
        /// </summary>
        public string IPAddress2
        {
            get { return _ipAddress2; }
            set { _ipAddress2 = value; }
        }

        /// <summary>
        /// 子遮罩2
        /// </summary>
        public string Subnet2
        {
            get { return _subnet2; }
            set { _subnet2 = value; }
        }

        /// <summary>
        /// 通訊閘2
        /// </summary>
        public string Gateway2
        {
            get { return _gateway2; }
            set { _gateway2 = value; }
        }

        /// <summary>
        /// DNS位址2
        /// </summary>
        public string DNS2
        {
            get { return _dns2; }
            set { _dns2 = value; }
        }
        
        /// <summary>
        /// 自動取得IP
        /// </summary>
        public bool AutoIP
        {
            get { return _autoIP; }
            set { _autoIP = value; }
        }
        /// <summary>
        /// 自動取得DNS
        /// </summary>
        public bool AutoDNS
        {
            get { return _autoDNS; }
            set { _autoDNS = value; }
        }

        /// <summary>
        /// 顯示名稱
        /// </summary>
        /// <returns>名稱</returns>
        public override string ToString()
        {
            // Returns null when no name has been set, because the field is returned unchanged.
            return _name1;
        }
    }
}
