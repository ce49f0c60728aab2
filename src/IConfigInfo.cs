using System;

namespace IPHelper
{
    /// <summary>
    /// 組態資料
    /// </summary>
    public interface IConfigInfo
    {
    }
}
