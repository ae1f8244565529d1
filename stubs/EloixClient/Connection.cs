// Stand-in for the index server and its client library: connecting, and the session that serves every call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using EloixClient.IndexServer.esearch;
using EloixClient.IndexServer.esearch.query;
using EloixClient.IndexServer.esearch.query.data;

namespace EloixClient.IndexServer
{
    /// <summary>
    /// Imitates the index server's client connection against one in-process archive held in memory.
    /// The factory resolves the URL to that shared archive. It then checks either the password or
    /// the Windows user name, and the run-as right, and hands out a session. Each public session
    /// method locks the archive and checks that the session is still open and that the user has the
    /// right on the entry. It then reads or changes the archive's lists and returns copies, so
    /// callers never hold the archive's own objects.
    /// </summary>
    public static class IXConnFactory
    {
        public static IXConnection connect(string url, string user, string password, string runAs)
        {
            Archive a = Reach(url);
            lock (a.Sync)
            {
                UserInfo u = a.Users.FirstOrDefault(x => x.type == UserInfoC.TYPE_USER && string.Equals(x.name, user, StringComparison.OrdinalIgnoreCase));
                string pw;
                if (u == null || !a.Passwords.TryGetValue(u.id, out pw) || pw != (password ?? ""))
                    throw Archive.Error(2001, "Wrong user name or password");
                return Open(a, url, u, runAs);
            }
        }

        public static IXConnection connectSso(string url, string runAs)
        {
            Archive a = Reach(url);
            lock (a.Sync)
            {
                UserInfo u = a.Users.FirstOrDefault(x => x.type == UserInfoC.TYPE_USER && string.Equals(x.ntName, Environment.UserName, StringComparison.OrdinalIgnoreCase));
                if (u == null)
                    throw Archive.Error(2001, "No user with the Windows name " + Environment.UserName);
                return Open(a, url, u, runAs);
            }
        }

        /// <summary>
        /// Only host names that denote this machine are accepted here, and every one of them
        /// reaches the same in-process archive; any other host fails with a connect error. A real
        /// client would instead open a network connection to whatever server the URL names.
        /// </summary>
        private static Archive Reach(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url ?? "", UriKind.Absolute, out uri))
                throw Archive.Error(2007, "Invalid URL: " + url);
            string h = uri.Host.Trim('[', ']');
            bool local = h.Equals("localhost", StringComparison.OrdinalIgnoreCase) || h.StartsWith("127.") || h == "::1"
                || h.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase) || h.Equals(Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
            if (!local)
                throw new WebException("Unable to connect to the remote server: " + h, WebExceptionStatus.ConnectFailure);
            return IndexServerStandIn.Current;
        }

        private static IXConnection Open(Archive a, string url, UserInfo u, string runAs)
        {
            if (u.isLocked)
                throw Archive.Error(2002, "User is locked: " + u.name);
            UserInfo acting = u;
            if (!string.IsNullOrEmpty(runAs) && !string.Equals(runAs, u.name, StringComparison.OrdinalIgnoreCase))
            {
                if (!u.isAdmin)
                    throw Archive.Error(2005, "Only an administrator may run as another user");
                acting = a.FindUser(runAs);
                if (acting == null || acting.type != UserInfoC.TYPE_USER)
                    throw Archive.Error(2001, "Unknown user " + runAs);
            }
            IXConnection c = new IXConnection(a, url, acting);
            c.Report("Login", null, "Login from " + Environment.MachineName + (acting != u ? " as " + acting.name + " by " + u.name : ""));
            return c;
        }
    }

    public class IXConnection : IXServicePortIFAuth
    {
        private readonly Archive m_archive;

        internal IXConnection(Archive a, string url, UserInfo u)
        {
            m_archive = a;
            this.url = url;
            user = Archive.Copy(u);
            sessionId = Guid.NewGuid().ToString("N");
        }

        public UserInfo user { get; private set; }
        public string sessionId { get; private set; }
        public string url { get; private set; }
        public bool isClosed { get; private set; }

        public void logout()
        {
            if (isClosed)
                return;
            lock (m_archive.Sync)
                Report("Logout", null, null);
            isClosed = true;
        }

        // Throws 2006 once the session is logged out or the archive was reset.
        private void CheckOpen()
        {
            if (isClosed || IndexServerStandIn.Current != m_archive)
                throw Archive.Error(2006, "Session closed");
        }

        private UserInfo Me
        {
            get
            {
                CheckOpen();
                return m_archive.FindUser(user.id) ?? user;
            }
        }

        internal void Report(string action, int? objId, string comment)
        {
            m_archive.Reports.Add(new ReportInfo { actTimeISO = Archive.Now(), userName = user.name, action = action, objId = objId?.ToString(), comment = comment });
        }

        private Sord Get(string objIdOrGuid, int right)
        {
            Sord s = m_archive.Find(objIdOrGuid);
            if ((m_archive.Access(Me, s) & right) != right)
                throw Archive.Error(2005, "Access denied to " + objIdOrGuid);
            return s;
        }

        private T[] CopyAll<T>(List<T> items) where T : class
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                return Archive.Copy(items.ToArray());
            }
        }

        public ServerInfo getServerInfo()
        {
            CheckOpen();
            return Archive.Copy(m_archive.Info);
        }

        /// <summary>
        /// The sordZ argument is never read in this stub, so the selector cannot narrow which
        /// members come back; the real server fills only the members the selector asks for.
        /// </summary>
        public Sord checkoutSord(string objIdOrGuid, SordZ sordZ)
        {
            lock (m_archive.Sync)
                return m_archive.Output(Get(objIdOrGuid, AccessC.LUR_READ), Me);
        }

        public int checkinSord(Sord sord, SordZ sordZ)
        {
            lock (m_archive.Sync)
            {
                Sord s;
                if (sord.id <= 0)
                {
                    s = NewSord(sord, sord.type > 0 && sord.type < SordC.LBT_DOCUMENT ? sord.type : 2);
                    s.objKeys = m_archive.NumberKeys(s.mask, s.objKeys ?? new ObjKey[0]);
                    m_archive.Sords[s.id] = s;
                    Report("Checkin", s.id, "New folder " + s.name);
                    return s.id;
                }
                s = Get(sord.id.ToString(), AccessC.LUR_WRITE);
                if (sord.name != null && sord.name != s.name)
                {
                    Report("Rename", s.id, s.name + " -> " + sord.name);
                    s.name = sord.name;
                }
                s.desc = sord.desc ?? s.desc;
                s.XDateIso = sord.XDateIso ?? s.XDateIso;
                s.mask = sord.mask;
                s.kind = sord.kind;
                if (sord.objKeys != null)
                {
                    ObjKey[] keys = m_archive.NumberKeys(s.mask, Archive.Copy(sord.objKeys));
                    SordHistKey[] changed = keys.Where(k => !(s.objKeys ?? new ObjKey[0]).Any(o => o.name == k.name && Join(o.data) == Join(k.data)))
                        .Select(k => new SordHistKey { keyNo = k.id, keyName = k.name, keyData = Join(k.data) }).ToArray();
                    if (changed.Length > 0)
                        m_archive.History.Add(new SordHist { objId = s.id, userName = Me.name, dateIso = Archive.Now(), workstation = Environment.MachineName, histKeys = changed });
                    s.objKeys = keys;
                }
                if (sord.aclItems != null)
                    s.aclItems = Archive.Copy(sord.aclItems);
                return s.id;
            }
        }

        // A new entry of the given type below sord.parentId (needs write right there), made from a deep copy of the
        // caller's sord (so objKeys and aclItems are already the server's own); the caller completes and stores it.
        private Sord NewSord(Sord sord, int type)
        {
            Sord parent = Get(sord.parentId.ToString(), AccessC.LUR_WRITE);
            Sord s = Archive.Copy(sord);
            s.id = m_archive.Sords.Keys.Max() + 1;
            s.guid = Archive.NewGuid();
            s.parentId = parent.id;
            s.type = type;
            s.ownerId = Me.id;
            s.IDateIso = Archive.Now();
            s.lockId = -1;
            s.deleted = false;
            s.deleteDateIso = null;
            return s;
        }

        private static string Join(string[] data)
        {
            return data == null ? "" : string.Join("¶", data);
        }

        public Sord checkinDocument(Sord sord, byte[] content, string extension, string comment)
        {
            lock (m_archive.Sync)
            {
                string ext = (extension ?? "").TrimStart('.').ToLowerInvariant();
                Sord s;
                if (sord.id <= 0)
                {
                    s = NewSord(sord, m_archive.TypeForExt(ext));
                    List<ObjKey> keys = (s.objKeys ?? new ObjKey[0]).ToList();
                    if (!keys.Any(k => k.name == "ELO_FNAME"))
                        keys.Add(new ObjKey { name = "ELO_FNAME", data = new[] { s.name + (ext.Length > 0 ? "." + ext : "") } });
                    s.objKeys = m_archive.NumberKeys(s.mask, keys.ToArray());
                    m_archive.Sords[s.id] = s;
                    m_archive.AddVersion(s.id, 0, "1", ext, content ?? new byte[0], null, Me.name, comment, null, true);
                    Report("Checkin", s.id, "New document " + s.name);
                }
                else
                {
                    s = Get(sord.id.ToString(), AccessC.LUR_WRITE);
                    int n = m_archive.Versions.Count(v => v.info.objId == s.id) + 1;
                    m_archive.AddVersion(s.id, 0, n.ToString(), ext, content ?? new byte[0], null, Me.name, comment, null, true);
                    Report("Checkin", s.id, "Version " + n);
                }
                return m_archive.Output(s, Me);
            }
        }

        public void moveSord(string objId, string newParentId)
        {
            lock (m_archive.Sync)
            {
                Sord s = Get(objId, AccessC.LUR_WRITE);
                Sord p = Get(newParentId, AccessC.LUR_WRITE);
                if (m_archive.Subtree(s).Contains(p))
                    throw Archive.Error(2007, "An entry cannot be moved below itself");
                Report("Move", s.id, s.parentId + " -> " + p.id);
                s.parentId = p.id;
                m_archive.Refs.RemoveAll(r => r[0] == p.id && r[1] == s.id);
            }
        }

        public void addReference(string objId, string parentId)
        {
            lock (m_archive.Sync)
            {
                Sord s = Get(objId, AccessC.LUR_READ);
                Sord p = Get(parentId, AccessC.LUR_WRITE);
                if (s.parentId != p.id && !m_archive.Refs.Any(r => r[0] == p.id && r[1] == s.id))
                    m_archive.Refs.Add(new[] { p.id, s.id });
                Report("Reference", s.id, "Reference in " + p.id);
            }
        }

        public void removeReference(string objId, string parentId)
        {
            lock (m_archive.Sync)
            {
                Sord s = Get(objId, AccessC.LUR_READ);
                Sord p = Get(parentId, AccessC.LUR_WRITE);
                m_archive.Refs.RemoveAll(r => r[0] == p.id && r[1] == s.id);
                Report("RemoveReference", s.id, "Reference removed from " + p.id);
            }
        }

        public void deleteSord(string objId)
        {
            lock (m_archive.Sync)
            {
                Sord s = Get(objId, AccessC.LUR_DELETE);
                if (s.type == SordC.TYPE_ARCHIVE)
                    throw Archive.Error(2007, "The archive root cannot be deleted");
                string now = Archive.Now();
                foreach (Sord d in m_archive.Subtree(s).Where(x => !x.deleted))
                {
                    d.deleted = true;
                    d.deleteDateIso = now;
                }
                Report("Delete", s.id, s.name);
            }
        }

        /// <summary>
        /// The whole cleanup finishes before this returns, and the stored job is already marked as
        /// ended, so cleanupState never reports it as running. On the real server the cleanup runs
        /// as a background job that callers poll.
        /// </summary>
        public bool cleanupStart(DeleteOptions deleteOptions)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                string max = deleteOptions.maxTStamp ?? "99999999";
                Func<string, bool> due = iso => iso != null && string.CompareOrdinal(iso.Substring(0, Math.Min(8, iso.Length)), max) <= 0;
                JobState job = new JobState { jobGuid = Archive.NewGuid(), jobName = "Cleanup", jobRunning = true, startDateIso = Archive.Now() };
                HashSet<int> purged = new HashSet<int>();
                if (!deleteOptions.deleteDocumentVersionsOnly)
                    foreach (Sord s in m_archive.Sords.Values.Where(x => x.deleted && due(x.deleteDateIso)))
                        if (!purged.Contains(s.id))
                            purged.UnionWith(m_archive.Subtree(s).Select(d => d.id));
                foreach (int id in purged)
                    m_archive.Sords.Remove(id);
                m_archive.Versions.RemoveAll(v => purged.Contains(v.info.objId));
                m_archive.History.RemoveAll(h => purged.Contains(h.objId));
                m_archive.Refs.RemoveAll(r => purged.Contains(r[0]) || purged.Contains(r[1]));
                int sords = purged.Count;
                int versions = m_archive.Versions.RemoveAll(v => v.info.deleted && due(v.info.deleteDateIso));
                job.countProcessed = sords + versions;
                job.procInfo = sords + " entries and " + versions + " document versions deleted up to " + max;
                job.endDateIso = Archive.Now();
                job.jobRunning = false;
                m_archive.Job = job;
                Report("Cleanup", null, job.procInfo);
                return true;
            }
        }

        public JobState cleanupState()
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                return Archive.Copy(m_archive.Job) ?? new JobState { jobName = "Cleanup" };
            }
        }

        private string NewSearch(IList items)
        {
            string id = Guid.NewGuid().ToString("N");
            m_archive.Searches[id] = new SearchRec { items = items };
            return id;
        }

        private FindResult Page(string searchId, int idx, int max)
        {
            SearchRec r;
            if (searchId == null || !m_archive.Searches.TryGetValue(searchId, out r))
                throw Archive.Error(2004, "Search not found: " + searchId);
            if (max <= 0)
                max = int.MaxValue;
            FindResult f = new FindResult { searchId = searchId, estimatedCount = r.items.Count, moreResults = (long)idx + max < r.items.Count };
            List<object> page = r.items.Cast<object>().Skip(Math.Max(0, idx)).Take(max).ToList();
            if (r.items is List<int>)
                f.sords = page.Select(id => m_archive.Sords.TryGetValue((int)id, out Sord s) ? m_archive.Output(s, Me) : null).Where(s => s != null).ToArray();
            else if (r.items is List<ReportInfo>)
                f.reportInfos = page.Cast<ReportInfo>().Select(Archive.Copy).ToArray();
            else
                f.workflows = page.Cast<WFDiagram>().Select(Archive.Copy).ToArray();
            return f;
        }

        public FindResult findFirstSords(FindInfo findInfo, int max, SordZ sordZ)
        {
            lock (m_archive.Sync)
                return Page(NewSearch(FindSords(findInfo).Select(s => s.id).ToList()), 0, max);
        }

        public FindResult findNextSords(string searchId, int idx, int max, SordZ sordZ)
        {
            lock (m_archive.Sync)
                return Page(searchId, idx, max);
        }

        public void findClose(string searchId)
        {
            lock (m_archive.Sync)
                if (searchId != null)
                    m_archive.Searches.Remove(searchId);
        }

        private List<Sord> FindSords(FindInfo fi)
        {
            UserInfo me = Me;
            IEnumerable<Sord> q;
            if (fi.findChildren != null)
            {
                Sord p = Get(fi.findChildren.parentId, AccessC.LUR_READ);
                q = m_archive.Children(p.id).OrderBy(s => s.type >= SordC.LBT_DOCUMENT ? 1 : 0).ThenBy(s => s.name, StringComparer.CurrentCultureIgnoreCase);
            }
            else
                q = m_archive.Sords.Values.Where(s => s.type != SordC.TYPE_ARCHIVE).OrderBy(s => s.id);
            q = q.Where(s => (fi.inclDeleted || !s.deleted) && (m_archive.Access(me, s) & AccessC.LUR_READ) != 0);
            FindByIndex ix = fi.findByIndex;
            if (ix != null)
            {
                q = q.Where(s => string.IsNullOrEmpty(ix.name) || Archive.Glob(ix.name, s.name, true));
                if (ix.maskIds != null && ix.maskIds.Length > 0)
                {
                    HashSet<int> masks = new HashSet<int>(m_archive.Masks.Where(m => ix.maskIds.Any(x => x == m.id.ToString() || string.Equals(x, m.name, StringComparison.OrdinalIgnoreCase))).Select(m => m.id));
                    q = q.Where(s => masks.Contains(s.mask));
                }
                foreach (ObjKey k in ix.objKeys ?? new ObjKey[0])
                {
                    string pattern = k.data != null && k.data.Length > 0 ? k.data[0] : null;
                    if (!string.IsNullOrEmpty(pattern))
                        q = q.Where(s => KeyMatch(s, k.name, pattern));
                }
            }
            FindByType ft = fi.findByType;
            if (ft != null)
                q = q.Where(s => (s.type >= SordC.LBT_DOCUMENT ? ft.typeDocuments : ft.typeStructures)
                    && (ft.typeIds == null || ft.typeIds.Length == 0 || ft.typeIds.Contains(s.type)));
            if (fi.findByESearch != null)
            {
                CheckESearch();
                q = q.Where(s => ESearchMatch(fi.findByESearch.searchParams, s));
            }
            return q.ToList();
        }

        private static void CheckESearch()
        {
            if (!IndexServerStandIn.ESearchAvailable)
                throw Archive.Error(2003, "Elasticsearch is not available");
        }

        private bool ESearchMatch(ESearchParams p, Sord s)
        {
            if (p == null)
                return true;
            if (p.queryOperator != null && !QueryMatch(p.queryOperator, s))
                return false;
            string term = (p.term ?? "").Trim();
            if (term.Length == 0 || term == "*")
                return true;
            long f = p.searchIn == 0 ? ESearchParamsC.FILENAME : p.searchIn;
            List<string> texts = new List<string>();
            if ((f & ESearchParamsC.NAME) != 0)
                texts.Add(s.name);
            if ((f & ESearchParamsC.DESC) != 0)
                texts.Add(s.desc);
            if ((f & ESearchParamsC.FILENAME) != 0)
                texts.Add(Key(s, "ELO_FNAME"));
            if ((f & ESearchParamsC.KEYWORDS) != 0)
                texts.AddRange((s.objKeys ?? new ObjKey[0]).Where(k => k.name != "ELO_FNAME").Select(k => Join(k.data)));
            if ((f & ESearchParamsC.FULLTEXT) != 0)
                texts.Add(m_archive.FullText(s));
            if ((f & ESearchParamsC.VERSIONCOMMENT) != 0)
                texts.AddRange(m_archive.Versions.Where(v => v.info.objId == s.id).Select(v => v.info.comment));
            return term.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).All(w => texts.Any(t => Archive.Contains(w, t)));
        }

        private static IEnumerable<ObjKey> Keys(Sord s, string group)
        {
            return (s.objKeys ?? new ObjKey[0]).Where(k => string.Equals(k.name, group, StringComparison.OrdinalIgnoreCase));
        }

        private static string Key(Sord s, string group)
        {
            ObjKey k = Keys(s, group).FirstOrDefault();
            return k == null ? null : Join(k.data);
        }

        // Whether a value of key group `group` matches the glob (without wildcard: equal, case-insensitive).
        private static bool KeyMatch(Sord s, string group, string pattern)
        {
            return Keys(s, group).Any(k => (k.data ?? new string[0]).Any(d => Archive.Glob(pattern, d, false)));
        }

        private bool QueryMatch(QueryObject q, Sord s)
        {
            if (q is AndOperator)
                return ((AndOperator)q).queryObjectList.All(x => QueryMatch(x, s));
            if (q is OrOperator)
                return ((OrOperator)q).queryObjectList.Count == 0 || ((OrOperator)q).queryObjectList.Any(x => QueryMatch(x, s));
            QueryFilter f = q as QueryFilter;
            if (f == null)
                return true;
            string v = f.value is IntSingleValue ? ((IntSingleValue)f.value).value.ToString() : (f.value as StringSingleValue)?.value;
            if (v == null)
                return true;
            switch (f.searchField)
            {
                case SearchFieldE.name: return Archive.Glob(v, s.name, false) || Archive.Contains(v, s.name);
                case SearchFieldE.desc: return Archive.Contains(v, s.desc);
                case SearchFieldE.owner: return v == s.ownerId.ToString() || string.Equals(v, m_archive.UserName(s.ownerId), StringComparison.OrdinalIgnoreCase);
                case SearchFieldE.type: return v == s.type.ToString();
                case SearchFieldE.mask: return v == s.mask.ToString() || string.Equals(v, m_archive.FindMask(s.mask)?.name, StringComparison.OrdinalIgnoreCase);
                case SearchFieldE.maskLines: return KeyMatch(s, f.fieldName, v);
                case SearchFieldE.xdate: return Archive.DateMatch(v, s.XDateIso);
                case SearchFieldE.idate: return Archive.DateMatch(v, s.IDateIso);
            }
            return true;
        }

        public ContextTerm[] getContextTerms(FindByESearch findByESearch, string field, int max)
        {
            lock (m_archive.Sync)
            {
                CheckESearch();
                string fl = (field ?? "").ToLowerInvariant();
                Func<Sord, IEnumerable<string>> values;
                switch (fl)
                {
                    case "sord.ownerid": values = s => new[] { s.ownerId.ToString() }; break;
                    case "sord.ownername": values = s => new[] { m_archive.UserName(s.ownerId) }; break;
                    case "sord.type": values = s => new[] { s.type.ToString() }; break;
                    case "sord.mask": values = s => new[] { s.mask.ToString() }; break;
                    case "sord.xdate": values = s => new[] { s.XDateIso?.Substring(0, 8) }; break;
                    case "sord.idate": values = s => new[] { s.IDateIso?.Substring(0, 8) }; break;
                    case "sord.name": values = s => new[] { s.name }; break;
                    default:
                        if (!fl.StartsWith("objkeys."))
                            throw Archive.Error(2007, "Unknown context term field: " + field);
                        string key = field.Substring(8);
                        values = s => Keys(s, key).SelectMany(k => k.data ?? new string[0]);
                        break;
                }
                return FindSords(new FindInfo { findByESearch = findByESearch ?? new FindByESearch() })
                    .SelectMany(s => values(s).Where(v => !string.IsNullOrEmpty(v)).Distinct())
                    .GroupBy(v => v).Select(g => new ContextTerm { term = g.Key, docNum = g.Count() })
                    .OrderByDescending(t => t.docNum).ThenBy(t => t.term, StringComparer.Ordinal)
                    .Take(max > 0 ? max : int.MaxValue).ToArray();
            }
        }

        public DocMask[] getMasks()
        {
            return CopyAll(m_archive.Masks);
        }

        public SordType[] getSordTypes()
        {
            return CopyAll(m_archive.Types);
        }

        public ColorData[] getColors()
        {
            return CopyAll(m_archive.Colors);
        }

        public UserInfo[] checkoutUsers(string[] idsOrNames)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                IEnumerable<UserInfo> r = idsOrNames == null ? m_archive.Users : idsOrNames.Select(m_archive.FindUser).Where(u => u != null);
                return Archive.Copy(r.ToArray());
            }
        }

        public int getAccess(int userId, string objIdOrGuid)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                UserInfo u = m_archive.FindUser(userId);
                if (u == null)
                    throw Archive.Error(2004, "User not found: " + userId);
                return m_archive.Access(u, m_archive.Find(objIdOrGuid));
            }
        }

        public Document checkoutDoc(string objIdOrGuid)
        {
            lock (m_archive.Sync)
            {
                Sord s = Get(objIdOrGuid, AccessC.LUR_READ);
                return new Document
                {
                    objId = s.id,
                    docs = m_archive.Versions.Where(v => v.info.objId == s.id).Select(v => Archive.Copy(v.info)).OrderByDescending(v => v.createDateIso).ThenByDescending(v => v.id).ToArray(),
                };
            }
        }

        public byte[] readDocumentContent(int docVersionId, long offset, int count)
        {
            lock (m_archive.Sync)
            {
                VersionRec v = m_archive.Versions.FirstOrDefault(x => x.info.id == docVersionId);
                if (v == null)
                    throw Archive.Error(2004, "Document version not found: " + docVersionId);
                Get(v.info.objId.ToString(), AccessC.LUR_READ);
                int n = (int)Math.Max(0, Math.Min(count, v.content.Length - offset));
                byte[] r = new byte[n];
                Array.Copy(v.content, offset, r, 0, n);
                return r;
            }
        }

        public SordHist[] checkoutSordHistory(string objIdOrGuid)
        {
            lock (m_archive.Sync)
            {
                Sord s = Get(objIdOrGuid, AccessC.LUR_READ);
                return Archive.Copy(m_archive.History.Where(h => h.objId == s.id).OrderBy(h => h.dateIso).ToArray());
            }
        }

        public FindResult findFirstWorkflows(FindWorkflowInfo findInfo, int max, WFDiagramZ diagramZ)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                long type = findInfo?.type?.bset ?? WFTypeC.TYPE_ACTIVE;
                List<WFDiagram> r = m_archive.Workflows.Where(w => (w.type & type) != 0
                    && (string.IsNullOrEmpty(findInfo?.name) || Archive.Contains(findInfo.name, w.name))
                    && (string.IsNullOrEmpty(findInfo?.startDateIso) || Archive.DateMatch(findInfo.startDateIso, w.startDateIso))
                    && (findInfo == null || !findInfo.overTimeLimit || w.overTimeLimit)
                    && (string.IsNullOrEmpty(findInfo?.objId) || findInfo.objId == w.objId))
                    .OrderByDescending(w => w.startDateIso).ThenBy(w => w.name).ToList();
                return Page(NewSearch(r), 0, max);
            }
        }

        private WFDiagram FindFlow(string flowIdOrGuid)
        {
            string g = (flowIdOrGuid ?? "").Trim('(', ')', '{', '}');
            WFDiagram w = m_archive.Workflows.FirstOrDefault(x => x.id.ToString() == flowIdOrGuid || string.Equals(x.guid.Trim('(', ')'), g, StringComparison.OrdinalIgnoreCase));
            if (w == null)
                throw Archive.Error(2004, "Workflow not found: " + flowIdOrGuid);
            return w;
        }

        public WFDiagram checkoutWorkFlow(string flowIdOrGuid, WFTypeZ type)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                return Archive.Copy(FindFlow(flowIdOrGuid));
            }
        }

        public WFDiagram createWorkFlow(string name, WFTypeZ type)
        {
            lock (m_archive.Sync)
            {
                WFDiagram w = new WFDiagram
                {
                    id = m_archive.Workflows.Count == 0 ? 1 : m_archive.Workflows.Max(x => x.id) + 1,
                    guid = Archive.NewGuid(),
                    name = name,
                    type = WFTypeC.TYPE_TEMPLATE,
                    ownerName = Me.name,
                    startDateIso = Archive.Now(),
                    nodes = new[]
                    {
                        new WFNode { id = 0, name = "Start", type = WFNodeC.TYPE_BEGINNODE, userName = Me.name, posX = 40, posY = 40 },
                        new WFNode { id = 1, name = "Ende", type = WFNodeC.TYPE_ENDNODE, posX = 240, posY = 40 },
                    },
                    matrix = new WFNodeMatrix { assocs = new[] { new WFNodeAssoc { nodeFrom = 0, nodeTo = 1 } } },
                };
                m_archive.Workflows.Add(w);
                return Archive.Copy(w);
            }
        }

        public int checkinWorkFlow(WFDiagram diagram)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                WFDiagram w = Archive.Copy(diagram);
                if (w.id > 0)
                {
                    WFDiagram old = FindFlow(w.id.ToString());
                    m_archive.Workflows[m_archive.Workflows.IndexOf(old)] = w;
                    w.guid = old.guid;
                }
                else
                {
                    w.id = m_archive.Workflows.Count == 0 ? 1 : m_archive.Workflows.Max(x => x.id) + 1;
                    w.guid = Archive.NewGuid();
                    m_archive.Workflows.Add(w);
                }
                return w.id;
            }
        }

        public FindResult findFirstReportInfos(FindReportInfo findInfo, int max)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                string obj = findInfo?.objId;
                if (!string.IsNullOrEmpty(obj) && !obj.All(char.IsDigit))
                    obj = m_archive.Find(obj).id.ToString();
                List<ReportInfo> r = m_archive.Reports.Where(x => string.IsNullOrEmpty(obj) || x.objId == obj)
                    .Select((x, i) => new { x, i }).OrderByDescending(p => p.x.actTimeISO).ThenByDescending(p => p.i).Select(p => p.x).ToList();
                return Page(NewSearch(r), 0, max);
            }
        }

        public FlowInfo[] getManualTriggerFlows()
        {
            return CopyAll(m_archive.Flows);
        }

        public string[] getPackageNames()
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                return m_archive.Flows.Select(f => f.packageName).Where(p => p != null).Distinct().ToArray();
            }
        }

        public Dictionary<string, byte[]> getFlowsIcons(string[] iconIds)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                return m_archive.FlowIcons.Where(p => iconIds == null || iconIds.Contains(p.Key)).ToDictionary(p => p.Key, p => (byte[])p.Value.Clone());
            }
        }

        public Dictionary<string, string> getTranslations(string language)
        {
            lock (m_archive.Sync)
            {
                CheckOpen();
                Dictionary<string, string> t;
                if (!m_archive.Translations.TryGetValue(language ?? "de", out t))
                    m_archive.Translations.TryGetValue("de", out t);
                return new Dictionary<string, string>(t ?? new Dictionary<string, string>());
            }
        }
    }
}
