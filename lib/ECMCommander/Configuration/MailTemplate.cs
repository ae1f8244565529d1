/*
 * Models a stored mail template (name, subject, HTML body, recipients) and a list of templates.
 * Templates compare by name, ignoring case in the current culture; lookup by name ignores case
 * ordinally.
 */
using System;
using System.Collections.Generic;

namespace ECMCommander.Configuration
{
    public class MailTemplate : IComparable
    {
        public string Name { get; set; }
        public string Subject { get; set; }
        public string HtmlText { get; set; }
        public string[] Recipients { get; set; }
        public string AdditionalRecipients { get; set; }

        public int CompareTo(object obj)
        {
            MailTemplate other = obj as MailTemplate;
            // An argument that is null or not a MailTemplate compares like a null name, and null
            // sorts before every non-null name.
            return string.Compare(Name, other != null ? other.Name : null, StringComparison.CurrentCultureIgnoreCase);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class MailTemplateCollection : List<MailTemplate>
    {
        public MailTemplate GetByName(string name)
        {
            // Returns the first template whose name matches regardless of case, or null when none
            // does.
            return Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
