/*
 * A profile holds the connection values read from one profile element and turns them into a fresh
 * config object, leaving language, country and application id unset. ToString returns the name, so
 * a list of profiles shows their names.
 */
namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration
{
    /// <summary>A named set of connection values from the profiles file.</summary>
    public class ELOIXProfile
    {
        public string Name { get; set; }
        public string IndexServerURL { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseSSO { get; set; }
        public string RunAs { get; set; }
        public string DocServerURL { get; set; }
        public string StructureMaskID { get; set; }

        /// <summary>
        /// Each call builds a new ELOIXConfig, so when Login fills DocServerURL or StructureMaskID
        /// on that config, the profile's own values stay unchanged.
        /// </summary>
        public IELOIXConfig GetConfig()
        {
            return new ELOIXConfig
            {
                IndexServerURL = IndexServerURL,
                UserName = UserName,
                Password = Password,
                UseSSO = UseSSO,
                RunAs = RunAs,
                DocServerURL = DocServerURL,
                StructureMaskID = StructureMaskID
            };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
