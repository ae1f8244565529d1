/*
 * Holds one named index server connection; its display text falls back to the URL when the profile
 * has no name.
 */
namespace ECMCommander.Configuration
{
    public class ConnectionProfile
    {
        public string ProfileName { get; set; }
        public string IndexServerURL { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(ProfileName) ? IndexServerURL : ProfileName;
        }
    }
}
