/*
 * Changeable connection settings for one index server session: server address, credentials or SSO,
 * run-as user, language and country, plus document server and structure mask, which Login fills
 * when they are empty.
 */
namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration
{
    public class ELOIXConfig : IELOIXConfig
    {
        public string IndexServerURL { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseSSO { get; set; }
        public string RunAs { get; set; }
        public string ApplicationID { get; set; }
        public string Language { get; set; }
        public string Country { get; set; }
        public string DocServerURL { get; set; }
        public string StructureMaskID { get; set; }
    }
}
