/*
 * Exposes settings from appSettings. Each SiteInfo access builds a new object, and SiteName reads
 * the "SiteName" key on every call, giving null when the key is absent.
 */
using System.Configuration;

namespace EvreTix.Components
{
    /// <summary>
    /// 站点配置，取自 web.config
    /// </summary>
    public static class SiteConfig
    {
        public static SiteInfo SiteInfo
        {
            get { return new SiteInfo(); }
        }
    }

    public class SiteInfo
    {
        public string SiteName
        {
            get { return ConfigurationManager.AppSettings["SiteName"]; }
        }
    }
}
