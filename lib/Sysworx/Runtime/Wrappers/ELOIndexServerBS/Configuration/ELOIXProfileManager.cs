/*
 * Loads connection profiles from an XML file under the user's roaming application-data folder,
 * giving one ELOIXProfile per profile element in file order. A missing file gives an empty list,
 * while a file that exists but is not well-formed XML makes XDocument.Load throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration
{
    /// <summary>
    /// Reads the connection profiles from %APPDATA%\ECMCommander\profiles.xml:
    /// &lt;profiles&gt;&lt;profile name="..."&gt;&lt;IndexServerURL&gt;...&lt;/IndexServerURL&gt;&lt;UserName/&gt;&lt;Password/&gt;
    /// &lt;UseSSO&gt;false&lt;/UseSSO&gt;&lt;RunAs/&gt;&lt;DocServerURL/&gt;&lt;StructureMaskID/&gt;&lt;/profile&gt;&lt;/profiles&gt;
    /// </summary>
    public class ELOIXProfileManager
    {
        /// <summary>
        /// Built again on each read from the current user's application-data folder; nothing is
        /// cached.
        /// </summary>
        public static string ProfilesFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ECMCommander", "profiles.xml");
            }
        }

        public IEnumerable<ELOIXProfile> GetProfiles()
        {
            List<ELOIXProfile> profiles = new List<ELOIXProfile>();
            // A missing file is not an error: the caller gets an empty list.
            if (!File.Exists(ProfilesFile))
                return profiles;

            // Only direct children of the root named profile are read; other elements are ignored.
            foreach (XElement p in XDocument.Load(ProfilesFile).Root.Elements("profile"))
            {
                profiles.Add(new ELOIXProfile
                {
                    Name = (string)p.Attribute("name"),
                    IndexServerURL = (string)p.Element("IndexServerURL"),
                    UserName = (string)p.Element("UserName"),
                    Password = (string)p.Element("Password"),
                    UseSSO = string.Equals((string)p.Element("UseSSO"), "true", StringComparison.OrdinalIgnoreCase),
                    RunAs = (string)p.Element("RunAs"),
                    DocServerURL = (string)p.Element("DocServerURL"),
                    StructureMaskID = (string)p.Element("StructureMaskID")
                });
            }
            return profiles;
        }
    }
}
