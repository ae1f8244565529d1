/*
 * Converts a mail file to MIME message text. Files that do not begin with the compound file
 * signature are taken to be MIME already and are copied unchanged. Otherwise the message is opened
 * through Storage.Message and rebuilt as headers plus a base64 body part; when attachments exist,
 * everything is wrapped in multipart/mixed with one part per attachment, and nested messages are
 * attached as .msg files. The output is UTF-8 without a byte order mark.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MsgReader.Outlook;

namespace Sysworx.Runtime.InteropServices.MAPI
{
    public class MAPIMessage
    {
        private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        public static void ConvertToEML(string msgFile, string emlFile)
        {
            if (!isCompoundFile(msgFile))
            {
                // already a MIME message: nothing to convert
                if (!string.Equals(Path.GetFullPath(msgFile), Path.GetFullPath(emlFile), StringComparison.OrdinalIgnoreCase))
                    File.Copy(msgFile, emlFile, true);
                return;
            }

            string eml;
            // The message is disposed before the output is written, so the source file is released
            // first.
            using (Storage.Message msg = new Storage.Message(msgFile))
            {
                eml = buildEml(msg);
            }
            File.WriteAllText(emlFile, eml, new UTF8Encoding(false));
        }

        private static string buildEml(Storage.Message msg)
        {
            StringBuilder sb = new StringBuilder();
            if (msg.Sender != null)
                sb.Append("From: ").Append(formatAddress(msg.Sender.DisplayName, msg.Sender.Email)).Append("\r\n");

            List<string> to = new List<string>();
            List<string> cc = new List<string>();
            foreach (Storage.Recipient r in msg.Recipients)
            {
                string address = formatAddress(r.DisplayName, r.Email);
                // Cc recipients go to Cc and Bcc recipients are dropped; every other type goes to
                // To. Further addresses start on continuation lines that begin with a space.
                if (r.Type == RecipientType.Cc)
                    cc.Add(address);
                else if (r.Type != RecipientType.Bcc)
                    to.Add(address);
            }
            if (to.Count > 0)
                sb.Append("To: ").Append(string.Join(",\r\n ", to)).Append("\r\n");
            if (cc.Count > 0)
                sb.Append("Cc: ").Append(string.Join(",\r\n ", cc)).Append("\r\n");

            sb.Append("Subject: ").Append(encodeWord(msg.Subject ?? string.Empty)).Append("\r\n");
            // The date is the sent time, else the received time, else the creation time, and the
            // current time only if none of these is set.
            DateTimeOffset date = msg.SentOn ?? msg.ReceivedOn ?? msg.CreationTime ?? DateTimeOffset.Now;
            sb.Append("Date: ").Append(formatDate(date)).Append("\r\n");
            sb.Append("MIME-Version: 1.0\r\n");

            string html = msg.BodyHtml;
            // An empty HTML body falls back to the plain text body; if both are missing, an empty
            // plain text body is written.
            bool isHtml = !string.IsNullOrEmpty(html);
            string body = isHtml ? html : (msg.BodyText ?? string.Empty);
            string bodyType = isHtml ? "text/html" : "text/plain";

            List<KeyValuePair<string, byte[]>> attachments = collectAttachments(msg);
            if (attachments.Count == 0)
            {
                // Without attachments the body's own headers follow the message headers directly,
                // and appendPart ends them with the blank line.
                appendPart(sb, bodyType + "; charset=utf-8", null, Encoding.UTF8.GetBytes(body));
                return sb.ToString();
            }

            // Base64 text never contains '-', so a boundary starting with "----" cannot appear
            // inside any part.
            string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            sb.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
            sb.Append("This is a multi-part message in MIME format.\r\n");
            sb.Append("--").Append(boundary).Append("\r\n");
            appendPart(sb, bodyType + "; charset=utf-8", null, Encoding.UTF8.GetBytes(body));
            foreach (KeyValuePair<string, byte[]> att in attachments)
            {
                sb.Append("\r\n--").Append(boundary).Append("\r\n");
                // The encoded name goes into both the Content-Type name parameter and the
                // disposition filename.
                string name = encodeWord(att.Key);
                appendPart(sb, "application/octet-stream; name=\"" + name + "\"",
                    "attachment; filename=\"" + name + "\"", att.Value);
            }
            sb.Append("\r\n--").Append(boundary).Append("--\r\n");
            return sb.ToString();
        }

        private static List<KeyValuePair<string, byte[]>> collectAttachments(Storage.Message msg)
        {
            List<KeyValuePair<string, byte[]>> list = new List<KeyValuePair<string, byte[]>>();
            foreach (object item in msg.Attachments)
            {
                Storage.Attachment att = item as Storage.Attachment;
                // A file attachment without a file name is named "attachment".
                if (att != null && att.Data != null)
                {
                    list.Add(new KeyValuePair<string, byte[]>(att.FileName ?? "attachment", att.Data));
                    continue;
                }

                Storage.Message inner = item as Storage.Message;
                if (inner != null)
                {
                    // A nested message is saved to a temp file and read back as bytes; the temp
                    // file is deleted in finally even if Save throws.
                    string temp = Path.GetTempFileName();
                    try
                    {
                        inner.Save(temp);
                        // The part is named after the nested subject, or "message" when the
                        // subject is empty, with ".msg" appended.
                        string name = string.IsNullOrEmpty(inner.Subject) ? "message" : inner.Subject;
                        list.Add(new KeyValuePair<string, byte[]>(name + ".msg", File.ReadAllBytes(temp)));
                    }
                    finally
                    {
                        File.Delete(temp);
                    }
                }
            }
            return list;
        }

        private static void appendPart(StringBuilder sb, string contentType, string disposition, byte[] content)
        {
            sb.Append("Content-Type: ").Append(contentType).Append("\r\n");
            if (disposition != null)
                sb.Append("Content-Disposition: ").Append(disposition).Append("\r\n");
            sb.Append("Content-Transfer-Encoding: base64\r\n\r\n");
            // InsertLineBreaks breaks the base64 text into lines of 76 characters.
            sb.Append(Convert.ToBase64String(content, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
        }

        private static string formatAddress(string displayName, string email)
        {
            // There are four cases. Without an email only the encoded name is written. Without a
            // name, or with a name equal to the email, only the bracketed address is written. An
            // encoded name is written unquoted. A plain name is quoted with its double quotes
            // turned into apostrophes, so Team "X" becomes "Team 'X'" followed by the bracketed
            // address.
            if (string.IsNullOrEmpty(email))
                return encodeWord(displayName ?? string.Empty);
            if (string.IsNullOrEmpty(displayName) || displayName == email)
                return "<" + email + ">";
            string name = encodeWord(displayName);
            if (name.StartsWith("=?"))
                return name + " <" + email + ">";
            return "\"" + name.Replace("\"", "'") + "\" <" + email + ">";
        }

        private static string encodeWord(string text)
        {
            foreach (char c in text)
            {
                // One character outside printable ASCII, including a tab, makes the whole text a
                // UTF-8 base64 encoded word. So "Grüße" is encoded while "Hello" is returned
                // unchanged.
                if (c > 126 || c < 32)
                    return "=?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "?=";
            }
            return text;
        }

        private static string formatDate(DateTimeOffset date)
        {
            string s = date.ToString("ddd, dd MMM yyyy HH:mm:ss zzz", CultureInfo.InvariantCulture);
            // The "zzz" format writes the zone as "+01:00"; removing the colon three characters
            // from the end gives the "+0100" form used in mail Date headers.
            return s.Remove(s.Length - 3, 1);
        }

        private static bool isCompoundFile(string file)
        {
            byte[] head = new byte[CompoundFileSignature.Length];
            using (FileStream fs = File.OpenRead(file))
            {
                // A file shorter than the signature is treated as MIME and copied unchanged.
                if (fs.Read(head, 0, head.Length) < head.Length)
                    return false;
            }
            for (int i = 0; i < head.Length; i++)
            {
                if (head[i] != CompoundFileSignature[i])
                    return false;
            }
            return true;
        }
    }
}
