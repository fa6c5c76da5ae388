using UnityEngine;

namespace LANVAREX
{
    /// <summary>
    /// Project Resource 리소스 경로를 관리
    /// </summary>
    public struct ResourcePath
    {
        /// <summary>
        /// A value type with string fields; a default instance holds nulls in all three.
        /// </summary>
        public string path;
        public string resourceName;
        public string bundleID;
    }
}
