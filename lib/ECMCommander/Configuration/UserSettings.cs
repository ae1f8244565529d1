/*
 * Keeps per-user settings, namely the last used mail template name and the template list, as XML
 * in an ECMCommander folder under the user's application data directory. GetDefault reads that
 * file, or returns empty settings when it does not exist. Save creates the folder if needed and
 * overwrites the file.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ECMCommander.Configuration
{
    public class UserSettings
    {
        private MailTemplateCollection m_mailTemplates = new MailTemplateCollection();

        public string LastMailTemplate { get; set; }

        public MailTemplateCollection MailTemplates
        {
            get { return m_mailTemplates; }
            // Null is replaced by an empty collection, so readers of MailTemplates, including the
            // serializer, never get null.
            set { m_mailTemplates = value ?? new MailTemplateCollection(); }
        }

        private static string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "ECMCommander", "usersettings.xml");
            }
        }

        public static UserSettings GetDefault()
        {
            if (!File.Exists(FilePath))
                return new UserSettings();
            using (FileStream fs = File.OpenRead(FilePath))
            {
                // A file whose content does not fit this type makes Deserialize throw
                // InvalidOperationException; there is no fallback to default settings.
                return (UserSettings)new XmlSerializer(typeof(UserSettings)).Deserialize(fs);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream fs = File.Create(FilePath))
            {
                new XmlSerializer(typeof(UserSettings)).Serialize(fs, this);
            }
        }
    }
}
