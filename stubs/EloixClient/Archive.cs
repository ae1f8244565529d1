// Stand-in for the index server and its client library: the server's in-memory archive, loaded from archive.xml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace EloixClient.IndexServer
{
    public static class IndexServerStandIn
    {
        private static bool? s_esearch;
        private static Archive s_archive;
        private static readonly object s_lock = new object();

        public static bool ESearchAvailable
        {
            get
            {
                if (s_esearch.HasValue)
                    return s_esearch.Value;
                string v = (Environment.GetEnvironmentVariable("ELOIX_ESEARCH") ?? "").Trim().ToLowerInvariant();
                return !(v == "off" || v == "0" || v == "false");
            }
            set { s_esearch = value; }
        }

        public static void Reset()
        {
            lock (s_lock)
                s_archive = null;
        }

        internal static Archive Current
        {
            // The whole archive is read once from the assembly's embedded archive.xml and kept in
            // memory until Reset. The real client library sends each call to a remote index server
            // instead, so in this stub every change lives only in this process and is lost on
            // Reset or restart.
            get
            {
                lock (s_lock)
                {
                    if (s_archive == null)
                        s_archive = Archive.Load();
                    return s_archive;
                }
            }
        }
    }

    internal class VersionRec
    {
        public DocVersion info;
        public byte[] content;
    }

    internal class SearchRec
    {
        public IList items;
    }

    internal class Archive
    {
        public readonly object Sync = new object();
        public ServerInfo Info = new ServerInfo();
        public List<UserInfo> Users = new List<UserInfo>();
        public Dictionary<int, string> Passwords = new Dictionary<int, string>();
        public List<DocMask> Masks = new List<DocMask>();
        public List<SordType> Types = new List<SordType>();
        public List<ColorData> Colors = new List<ColorData>();
        public Dictionary<int, Sord> Sords = new Dictionary<int, Sord>();
        public List<int[]> Refs = new List<int[]>();
        public List<VersionRec> Versions = new List<VersionRec>();
        public List<SordHist> History = new List<SordHist>();
        public List<WFDiagram> Workflows = new List<WFDiagram>();
        public List<ReportInfo> Reports = new List<ReportInfo>();
        public List<FlowInfo> Flows = new List<FlowInfo>();
        public Dictionary<string, byte[]> FlowIcons = new Dictionary<string, byte[]>();
        public Dictionary<string, Dictionary<string, string>> Translations = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, SearchRec> Searches = new Dictionary<string, SearchRec>();
        public JobState Job;

        public static string Now() { return DateTime.Now.ToString("yyyyMMddHHmmss"); }

        public static string NewGuid() { return "(" + Guid.NewGuid().ToString().ToUpperInvariant() + ")"; }

        public static IXException Error(int code, string text) { return new IXException(text + " (ELOIX:" + code + ")"); }

        public static Archive Load()
        {
            Archive a = new Archive();
            XElement root;
            using (Stream s = typeof(Archive).Assembly.GetManifestResourceStream("EloixClient.archive.xml"))
                root = XDocument.Load(s).Root;
            a.Info.archiveName = (string)root.Attribute("name");
            a.Info.docServerUrl = (string)root.Attribute("docServerUrl");
            a.Info.structureMaskId = (string)root.Attribute("structureMaskId");
            a.Info.version = (string)root.Attribute("version");
            foreach (XAttribute at in root.DescendantsAndSelf().Attributes())
            {
                Match m = Regex.Match(at.Value, @"^now([+-]\d+)d$");
                if (m.Success)
                    at.Value = DateTime.Now.AddDays(int.Parse(m.Groups[1].Value)).ToString("yyyyMMddHHmmss");
            }
            foreach (XElement e in root.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "user":
                    case "group":
                        UserInfo u = new UserInfo
                        {
                            id = (int)e.Attribute("id"),
                            name = (string)e.Attribute("name"),
                            type = e.Name.LocalName == "group" ? UserInfoC.TYPE_GROUP : UserInfoC.TYPE_USER,
                            flags = (int)(uint)Hex(e, "flags"),
                            flags2 = (int)(uint)Hex(e, "flags2"),
                            groupList = Ints((string)e.Attribute("groups")),
                            email = (string)e.Attribute("email"),
                            ntName = (string)e.Attribute("ntName"),
                            givenName = (string)e.Attribute("givenName"),
                            surName = (string)e.Attribute("surName"),
                            desc = (string)e.Attribute("desc"),
                            postbox = (string)e.Attribute("postbox"),
                            parent = (int?)e.Attribute("parent") ?? 0,
                            superiorId = (int?)e.Attribute("superior") ?? -1,
                            isAdmin = (bool?)e.Attribute("admin") ?? false,
                            isLocked = (bool?)e.Attribute("locked") ?? false,
                            interactive = (bool?)e.Attribute("interactive") ?? e.Name.LocalName == "user",
                        };
                        u.guid = string.Format("(A5E50000-0000-0000-0000-{0:D12})", u.id);
                        a.Users.Add(u);
                        if (e.Attribute("password") != null)
                            a.Passwords[u.id] = (string)e.Attribute("password");
                        break;
                    case "mask":
                        int mid = (int)e.Attribute("id");
                        a.Masks.Add(new DocMask
                        {
                            id = mid,
                            guid = string.Format("(3A5C0000-0000-0000-0000-{0:D12})", mid),
                            name = (string)e.Attribute("name"),
                            lines = e.Elements("line").Select((l, i) => new DocMaskLine
                            {
                                id = i,
                                key = (string)l.Attribute("key"),
                                name = (string)l.Attribute("name"),
                                type = (int?)l.Attribute("type") ?? DocMaskLineC.TYPE_TEXT,
                                important = (bool?)l.Attribute("important") ?? false,
                            }).ToArray(),
                        });
                        break;
                    case "sordType":
                        a.Types.Add(new SordType
                        {
                            id = (int)e.Attribute("id"),
                            name = (string)e.Attribute("name"),
                            extensions = ((string)e.Attribute("ext") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
                            icon = Convert.FromBase64String((string)e.Attribute("icon")),
                        });
                        break;
                    case "color":
                        a.Colors.Add(new ColorData { id = (int)e.Attribute("id"), name = (string)e.Attribute("name"), RGB = (int)e.Attribute("rgb") });
                        break;
                    case "sord":
                        a.LoadSord(e, 0);
                        break;
                    case "ref":
                        a.Refs.Add(new[] { (int)e.Attribute("parent"), (int)e.Attribute("child") });
                        break;
                    case "workflow":
                        a.Workflows.Add(new WFDiagram
                        {
                            id = (int)e.Attribute("id"),
                            guid = string.Format("(F10A0000-0000-0000-0000-{0:D12})", (int)e.Attribute("id")),
                            name = (string)e.Attribute("name"),
                            type = (int)e.Attribute("type"),
                            ownerName = (string)e.Attribute("owner"),
                            objId = (string)e.Attribute("objId"),
                            startDateIso = (string)e.Attribute("start"),
                            completionDateIso = (string)e.Attribute("completion"),
                            timeLimitIso = (string)e.Attribute("timeLimit"),
                            overTimeLimit = (bool?)e.Attribute("overTimeLimit") ?? false,
                            nodes = e.Elements("node").Select(n => new WFNode
                            {
                                id = (int)n.Attribute("id"),
                                name = (string)n.Attribute("name"),
                                type = (int)n.Attribute("type"),
                                userName = (string)n.Attribute("user"),
                                posX = (int)n.Attribute("x"),
                                posY = (int)n.Attribute("y"),
                            }).ToArray(),
                            matrix = new WFNodeMatrix
                            {
                                assocs = e.Elements("assoc").Select(n => new WFNodeAssoc { nodeFrom = (int)n.Attribute("from"), nodeTo = (int)n.Attribute("to") }).ToArray(),
                            },
                        });
                        break;
                    case "report":
                        a.Reports.Add(new ReportInfo
                        {
                            actTimeISO = (string)e.Attribute("time"),
                            userName = (string)e.Attribute("user"),
                            action = (string)e.Attribute("action"),
                            objId = (string)e.Attribute("objId"),
                            comment = (string)e.Attribute("comment"),
                        });
                        break;
                    case "flow":
                        a.Flows.Add(new FlowInfo
                        {
                            id = (string)e.Attribute("id"),
                            name = (string)e.Attribute("name"),
                            label = (string)e.Attribute("label"),
                            iconId = (string)e.Attribute("iconId"),
                            tile = (bool?)e.Attribute("tile") ?? false,
                            packageName = (string)e.Attribute("package"),
                        });
                        break;
                    case "flowIcon":
                        a.FlowIcons[(string)e.Attribute("id")] = Encoding.UTF8.GetBytes(e.Value.Trim());
                        break;
                    case "translation":
                        string lang = (string)e.Attribute("lang");
                        if (!a.Translations.ContainsKey(lang))
                            a.Translations[lang] = new Dictionary<string, string>();
                        a.Translations[lang][(string)e.Attribute("key")] = e.Value;
                        break;
                }
            }
            return a;
        }

        private static long Hex(XElement e, string name)
        {
            string v = (string)e.Attribute(name);
            if (string.IsNullOrEmpty(v))
                return 0;
            return v.StartsWith("0x") ? Convert.ToInt64(v.Substring(2), 16) : long.Parse(v);
        }

        private static int[] Ints(string list)
        {
            return (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        private void LoadSord(XElement e, int parentId)
        {
            int id = (int)e.Attribute("id");
            Sord s = new Sord
            {
                id = id,
                guid = (string)e.Attribute("guid") ?? string.Format("(50AD0000-0000-0000-0000-{0:D12})", id),
                parentId = parentId,
                name = (string)e.Attribute("name"),
                desc = (string)e.Attribute("desc"),
                mask = (int?)e.Attribute("mask") ?? 0,
                ownerId = (int?)e.Attribute("owner") ?? 0,
                IDateIso = (string)e.Attribute("idate"),
                XDateIso = (string)e.Attribute("xdate"),
                lockId = (int?)e.Attribute("lock") ?? -1,
                deleteDateIso = (string)e.Attribute("deleted"),
                kind = (int?)e.Attribute("kind") ?? -1,
            };
            s.deleted = s.deleteDateIso != null;
            List<ObjKey> keys = new List<ObjKey>();
            foreach (XElement k in e.Elements("key"))
                keys.Add(new ObjKey { name = (string)k.Attribute("name"), data = new[] { k.Value } });
            if (e.Element("acl") != null)
                s.aclItems = e.Elements("acl").Select(x => MakeAcl((int)x.Attribute("id"), (int)x.Attribute("access"), Ints((string)x.Attribute("andGroups")))).ToArray();
            foreach (XElement v in e.Elements("version"))
            {
                byte[] content = (string)v.Attribute("enc") == "base64" ? Convert.FromBase64String(v.Value) : Encoding.UTF8.GetBytes(v.Value.Trim());
                AddVersion(id, (int)v.Attribute("id"), (string)v.Attribute("no"), (string)v.Attribute("ext"), content,
                    (string)v.Attribute("date"), UserName((int?)v.Attribute("owner") ?? s.ownerId), (string)v.Attribute("comment"),
                    (string)v.Attribute("deleted"), (bool?)v.Attribute("work") ?? false);
            }
            VersionRec work = WorkVersion(id);
            if (work != null)
                work.info.workVersion = true;
            s.type = (int?)e.Attribute("type") ?? (work != null ? TypeForExt(work.info.ext) : 2);
            if (work != null && !keys.Any(k => k.name == "ELO_FNAME"))
                keys.Add(new ObjKey { name = "ELO_FNAME", data = new[] { s.name + "." + work.info.ext } });
            s.objKeys = NumberKeys(s.mask, keys.ToArray());
            foreach (XElement h in e.Elements("hist"))
                History.Add(new SordHist
                {
                    objId = id,
                    userName = (string)h.Attribute("user"),
                    dateIso = (string)h.Attribute("date"),
                    workstation = (string)h.Attribute("workstation"),
                    histKeys = h.Elements("key").Select(k => new SordHistKey { keyNo = (int)k.Attribute("no"), keyName = (string)k.Attribute("name"), keyData = k.Value }).ToArray(),
                });
            Sords[id] = s;
            foreach (XElement c in e.Elements("sord"))
                LoadSord(c, id);
        }

        public AclItem MakeAcl(int id, int access, int[] andGroups)
        {
            UserInfo u = FindUser(id);
            return new AclItem
            {
                id = id,
                access = access,
                name = u?.name,
                type = u != null && u.type == UserInfoC.TYPE_GROUP ? AclItemC.TYPE_GROUP : AclItemC.TYPE_USER,
                andGroups = andGroups.Length == 0 ? null : andGroups.Select(g => new IdName { id = g, name = FindUser(g)?.name }).ToArray(),
            };
        }

        public ObjKey[] NumberKeys(int maskId, ObjKey[] keys)
        {
            DocMask m = FindMask(maskId);
            int extra = 51;
            foreach (ObjKey k in keys)
            {
                DocMaskLine l = m?.lines.FirstOrDefault(x => string.Equals(x.key, k.name, StringComparison.OrdinalIgnoreCase));
                k.id = l != null ? l.id : extra++;
            }
            return keys.OrderBy(k => k.id).ToArray();
        }

        public VersionRec AddVersion(int objId, int id, string no, string ext, byte[] content, string date, string owner, string comment, string deleted, bool work)
        {
            if (id <= 0)
                id = Versions.Count == 0 ? 1 : Versions.Max(v => v.info.id) + 1;
            ext = (ext ?? "").TrimStart('.').ToLowerInvariant();
            string md5;
            using (MD5 h = MD5.Create())
                md5 = string.Concat(h.ComputeHash(content).Select(b => b.ToString("x2")));
            if (work)
                foreach (VersionRec o in Versions.Where(v => v.info.objId == objId))
                    o.info.workVersion = false;
            VersionRec r = new VersionRec
            {
                content = content,
                info = new DocVersion
                {
                    id = id, objId = objId, version = no, ext = ext, md5 = md5, size = content.Length, workVersion = work,
                    createDateIso = date ?? Now(), ownerName = owner, comment = comment, deleted = deleted != null, deleteDateIso = deleted,
                },
            };
            Versions.Add(r);
            return r;
        }

        public VersionRec WorkVersion(int objId)
        {
            List<VersionRec> vs = Versions.Where(v => v.info.objId == objId).ToList();
            return vs.FirstOrDefault(v => v.info.workVersion) ?? vs.LastOrDefault(v => !v.info.deleted) ?? vs.LastOrDefault();
        }

        public int TypeForExt(string ext)
        {
            ext = (ext ?? "").TrimStart('.').ToLowerInvariant();
            SordType t = Types.FirstOrDefault(x => x.id >= SordC.LBT_DOCUMENT && x.extensions.Contains(ext));
            return t != null ? t.id : SordC.LBT_DOCUMENT;
        }

        public DocMask FindMask(int id)
        {
            return Masks.FirstOrDefault(m => m.id == id);
        }

        public UserInfo FindUser(int id)
        {
            return Users.FirstOrDefault(u => u.id == id);
        }

        public UserInfo FindUser(string idOrName)
        {
            int id;
            if (int.TryParse(idOrName, out id))
                return FindUser(id);
            return Users.FirstOrDefault(u => string.Equals(u.name, idOrName, StringComparison.OrdinalIgnoreCase));
        }

        public string UserName(int id)
        {
            return FindUser(id)?.name;
        }

        public Sord Find(string objIdOrGuid)
        {
            string s = (objIdOrGuid ?? "").Trim();
            int id;
            Sord r = null;
            if (int.TryParse(s, out id))
                Sords.TryGetValue(id, out r);
            else if (s.Length > 0)
            {
                string g = s.Trim('(', ')', '{', '}');
                r = Sords.Values.FirstOrDefault(x => string.Equals(x.guid.Trim('(', ')'), g, StringComparison.OrdinalIgnoreCase));
            }
            if (r == null)
                throw Error(2004, "Entry not found: " + objIdOrGuid);
            return r;
        }

        public AclItem[] EffectiveAcl(Sord s)
        {
            while (s.aclItems == null && Sords.ContainsKey(s.parentId))
                s = Sords[s.parentId];
            return s.aclItems ?? new AclItem[0];
        }

        public int[] GroupsOf(UserInfo u)
        {
            return (u.groupList ?? new int[0]).Concat(new[] { u.id, UserInfoC.ID_EVERYONE }).ToArray();
        }

        public int Access(UserInfo u, Sord s)
        {
            if (u.isAdmin)
                return AccessC.LUR_ALL;
            int[] groups = GroupsOf(u);
            int access = 0;
            foreach (AclItem a in EffectiveAcl(s))
                if (groups.Contains(a.id) && (a.andGroups == null || a.andGroups.All(g => groups.Contains(g.id))))
                    access |= a.access;
            return access;
        }

        public IEnumerable<Sord> Children(int parentId)
        {
            HashSet<int> refs = new HashSet<int>(Refs.Where(r => r[0] == parentId).Select(r => r[1]));
            return Sords.Values.Where(s => (s.parentId == parentId && s.id != parentId) || refs.Contains(s.id));
        }

        public IEnumerable<Sord> Subtree(Sord s)
        {
            yield return s;
            foreach (Sord c in Sords.Values.Where(x => x.parentId == s.id && x.id != s.id).ToList())
                foreach (Sord d in Subtree(c))
                    yield return d;
        }

        public Sord Output(Sord s, UserInfo u)
        {
            Sord r = Copy(s);
            r.maskName = FindMask(s.mask)?.name;
            r.ownerName = UserName(s.ownerId);
            r.lockName = s.lockId >= 0 ? UserName(s.lockId) : null;
            r.childCount = Children(s.id).Count(c => !c.deleted && (Access(u, c) & AccessC.LUR_READ) != 0);
            r.access = Access(u, s);
            r.aclItems = r.aclItems ?? Copy(EffectiveAcl(s));   // own items were copied with the entry; else the inherited ones
            return r;
        }

        /// <summary>
        /// Full text is worked out in process from the work version rather than taken from a
        /// server-side full-text index. For a docx file, the tags of word/document.xml become
        /// spaces. Any other file is read as UTF-8. Any failure, such as a docx without that entry,
        /// gives "".
        /// </summary>
        public string FullText(Sord s)
        {
            VersionRec v = WorkVersion(s.id);
            if (v == null)
                return "";
            try
            {
                if (v.info.ext == "docx")
                    using (ZipArchive z = new ZipArchive(new MemoryStream(v.content)))
                    using (StreamReader r = new StreamReader(z.GetEntry("word/document.xml").Open()))
                        return Regex.Replace(r.ReadToEnd(), "<[^>]+>", " ");
                return Encoding.UTF8.GetString(v.content);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static bool Glob(string pattern, string value, bool prefix)
        {
            if (pattern == null)
                return true;
            value = value ?? "";
            if (pattern.IndexOfAny(new[] { '*', '?' }) < 0)
                return prefix ? value.StartsWith(pattern, StringComparison.OrdinalIgnoreCase) : string.Equals(value, pattern, StringComparison.OrdinalIgnoreCase);
            string rx = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(value, rx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public static bool Contains(string word, string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            if (word.IndexOfAny(new[] { '*', '?' }) < 0)
                return text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
            string rx = Regex.Escape(word).Replace("\\*", "\\S*").Replace("\\?", "\\S");
            return Regex.IsMatch(text, rx, RegexOptions.IgnoreCase);
        }

        public static bool DateMatch(string filter, string iso)
        {
            if (string.IsNullOrEmpty(filter))
                return true;
            iso = iso ?? "";
            int p = filter.IndexOf("...", StringComparison.Ordinal);
            if (p < 0)
                return iso.StartsWith(filter, StringComparison.Ordinal);
            string from = filter.Substring(0, p), to = filter.Substring(p + 3);
            if (iso.Length == 0)
                return false;
            return (from.Length == 0 || string.CompareOrdinal(iso, from) >= 0)
                && (to.Length == 0 || string.CompareOrdinal(iso.Substring(0, Math.Min(iso.Length, to.Length)), to) <= 0);
        }

        /// <summary>
        /// Results are handed out as reflection copies, so changing a returned object leaves the
        /// archive record as it was. This is as with the real server, whose results arrive
        /// deserialized. Unlike the real server, lists and dictionaries inside a copy are shared
        /// with the archive record, not copied.
        /// </summary>
        public static T Copy<T>(T src) where T : class
        {
            return (T)CopyAs(src, typeof(T));
        }

        private static object CopyAs(object src, Type t)
        {
            // Strings, value types and null are returned as they are. Arrays are copied element by
            // element. For an abstract or object element type, each element keeps its own runtime
            // type.
            if (src == null || src is string || t.IsValueType)
                return src;
            if (src is Array)
            {
                Array a = (Array)src;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                Type et = t.GetElementType();
                for (int i = 0; i < a.Length; i++)
                    r.SetValue(CopyAs(a.GetValue(i), et.IsAbstract || et == typeof(object) ? a.GetValue(i)?.GetType() ?? et : et), i);
                return r;
            }
            if (src is IList || src is IDictionary)
                return src;
            object o = Activator.CreateInstance(t);
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    object v = p.GetValue(src);
                    p.SetValue(o, CopyAs(v, p.PropertyType.IsArray ? p.PropertyType : v?.GetType() ?? p.PropertyType));
                }
            return o;
        }
    }
}
