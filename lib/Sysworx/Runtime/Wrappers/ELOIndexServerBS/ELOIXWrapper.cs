/*
 * Wraps one index server connection. Login opens it by SSO or by user and password, fills missing
 * config values from the server info, and builds the current user and the mask cache. Every other
 * call goes through m_conn, so it needs Login first; after Logout or Dispose m_conn is null.
 * Entries travel as Sord objects and are turned into the program's node, version, user and search
 * types. FindAll pages through every hit and always closes its server search, whereas
 * FindFirstSords leaves a search open that the caller pages with FindNextSords and must end with
 * FindClose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EloixClient.IndexServer;
using EloixClient.IndexServer.esearch;
using EloixClient.IndexServer.esearch.query;
using EloixClient.IndexServer.esearch.query.data;
using Sysworx.Runtime.Wrappers.ECM.Flows;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>The program's connection to the index server: one session and the calls the program makes through it.</summary>
    public class ELOIXWrapper : IELOIXWrapper
    {
        /// <summary>Separator of repository paths and of multiple key values.</summary>
        public static readonly string ELODelimiter = "¶";

        /// <summary>
        /// Number of hits FindAll asks for in each page.
        /// </summary>
        const int PageSize = 1000;
        /// <summary>
        /// Bytes requested per readDocumentContent call while downloading (64 KiB).
        /// </summary>
        const int ChunkSize = 64 * 1024;

        /// <summary>
        /// The caller's object, not a copy; Login writes DocServerURL and StructureMaskID into it.
        /// </summary>
        readonly ELOIXConfig m_config;
        IXConnection m_conn;
        /// <summary>
        /// Set by Login, so mask lookups such as LookupMaskName need a login first.
        /// </summary>
        ELOMaskCache m_maskCache;
        /// <summary>
        /// Archive name taken from the server info at login; GetArcName returns null before that.
        /// </summary>
        string m_arcName;

        public ELOIXWrapper(ELOIXConfig config)
        {
            m_config = config;
        }

        public IELOIXConfig Config
        {
            get { return m_config; }
        }

        /// <summary>The session; null when not logged in.</summary>
        public IXServicePortIFAuth IndexServer
        {
            get { return m_conn; }
        }

        public ELOUserInfo CurrentUser { get; private set; }

        public ELOMaskCache MaskCache
        {
            get { return m_maskCache; }
        }

        #region Connection

        public void Login()
        {
            // With SSO the configured user name and password are not used.
            if (m_config.UseSSO)
                m_conn = IXConnFactory.connectSso(m_config.IndexServerURL, m_config.RunAs);
            else
                m_conn = IXConnFactory.connect(m_config.IndexServerURL, m_config.UserName, m_config.Password, m_config.RunAs);

            ServerInfo info = m_conn.getServerInfo();
            m_arcName = info.archiveName;
            // Only empty values are taken from the server, so values already set in the config or
            // profile take precedence.
            if (string.IsNullOrEmpty(m_config.DocServerURL))
                m_config.DocServerURL = info.docServerUrl;
            if (string.IsNullOrEmpty(m_config.StructureMaskID))
                m_config.StructureMaskID = info.structureMaskId;

            CurrentUser = ToUserInfo(m_conn.user);
            // The cache is bound to this connection, so each login builds a new one.
            m_maskCache = new ELOMaskCache(m_conn);
        }

        public void Logout()
        {
            // Logs out only a connection that is still open; calling this again, or before Login,
            // only leaves m_conn null.
            if (m_conn != null && !m_conn.isClosed)
                m_conn.logout();
            m_conn = null;
        }

        public void Dispose()
        {
            Logout();
        }

        public string GetArcName()
        {
            return m_arcName;
        }

        #endregion

        #region Entries

        public ELORepositoryNode ReadNode(string idOrGuid)
        {
            return ReadNode(idOrGuid, ReadNodeFlags.None);
        }

        public ELORepositoryNode ReadNode(string idOrGuid, ReadNodeFlags flags)
        {
            // The id or GUID text goes to checkoutSord unchanged, and all member data is loaded.
            return new ELORepositoryNode(m_conn.checkoutSord(idOrGuid, SordC.mbAll));
        }

        /// <summary>
        /// The children of an entry (deleted ones included), folders first. maskFilter (id or name) restricts
        /// the documents to one mask; without includeReferences only entries whose main parent is parentId come.
        /// </summary>
        public ELORepositoryNodeCollection CollectChildList(string parentId, string maskFilter, bool includeDocuments, bool includeReferences)
        {
            // Folders are always searched, documents only with includeDocuments; deleted entries
            // are included.
            FindInfo fi = new FindInfo
            {
                findChildren = new FindChildren { parentId = parentId },
                findByType = new FindByType { typeStructures = true, typeDocuments = includeDocuments },
                inclDeleted = true
            };
            // Resolving the mask first makes an unknown mask throw before any search runs.
            int maskId = string.IsNullOrEmpty(maskFilter) ? -1 : LookupMaskName(maskFilter);
            // parentId may be a GUID, so its numeric id is read here for comparison with each
            // hit's parentId.
            int parent = ReadNode(parentId).ID;

            ELORepositoryNodeCollection nodes = new ELORepositoryNodeCollection();
            foreach (Sord s in FindAll(fi))
            {
                // A hit whose main parent is some other entry has reached this folder only through
                // a reference.
                if (!includeReferences && s.parentId != parent)
                    continue;
                // The mask filter applies only to documents (type at or above LBT_DOCUMENT);
                // folders of any mask are kept.
                if (maskId >= 0 && s.type >= SordC.LBT_DOCUMENT && s.mask != maskId)
                    continue;
                nodes.Add(new ELORepositoryNode(s) { IsLinked = s.parentId != parent });
            }
            return nodes;
        }

        public void SetShortDescription(string idOrGuid, string shortName)
        {
            // The whole entry is checked out and back in, and only its name is changed in between.
            Sord s = m_conn.checkoutSord(idOrGuid, SordC.mbAll);
            s.name = shortName;
            m_conn.checkinSord(s, SordC.mbAll);
        }

        public void CreateReference(string objId, string newParentId)
        {
            m_conn.addReference(objId, newParentId);
        }

        public void MoveObject(string objId, string newParentId)
        {
            m_conn.moveSord(objId, newParentId);
        }

        /// <summary>Marks the entry and everything below it deleted. Deleting finally is the cleanup job's work (IndexServer.cleanupStart).</summary>
        public void DeleteObject(string objId, bool deleteFinally)
        {
            // Throws before any server call, so nothing is deleted when deleteFinally is true.
            if (deleteFinally)
                throw new NotSupportedException("Entries are deleted finally by the cleanup job.");
            m_conn.deleteSord(objId);
        }

        public void DeleteReference(string objId, string parentId)
        {
            m_conn.removeReference(objId, parentId);
        }

        /// <summary>
        /// Stores a folder: a new one (ID &lt;= 0) below ParentID, else the changed values. An empty ACL lets a new
        /// folder take its parent's rights. The node is refreshed from the server afterwards.
        /// </summary>
        public void WriteNode(ELORepositoryNode node)
        {
            Sord s = node.ToSord();
            // Sending an empty ACL as null is what lets a new folder take its parent's rights; a
            // non-empty list is stored as given.
            if (s.aclItems != null && s.aclItems.Length == 0)
                s.aclItems = null;
            int id = m_conn.checkinSord(s, SordC.mbAll);

            // Reads the entry back by the id the server returned, so a new node gets its
            // server-assigned id and values.
            node.CopyFrom(m_conn.checkoutSord(id.ToString(), SordC.mbAll));
        }

        /// <summary>Archives a file as a new document below parentId; returns the new id.</summary>
        public string CheckinDocument(string parentId, string filePath, string shortName)
        {
            string fileName = Path.GetFileName(filePath);
            Sord s = new Sord
            {
                id = -1,
                parentId = ReadNode(parentId).ID,
                name = string.IsNullOrEmpty(shortName) ? Path.GetFileNameWithoutExtension(filePath) : shortName,
                objKeys = new ObjKey[] { new ObjKey { id = -1, name = "ELO_FNAME", data = new string[] { fileName } } }
            };
            // Reads the whole file into memory and passes the extension without its dot (pdf) and
            // an empty string as the last argument.
            Sord stored = m_conn.checkinDocument(s, File.ReadAllBytes(filePath), Path.GetExtension(filePath).TrimStart('.'), string.Empty);
            return stored.id.ToString();
        }

        #endregion

        #region Paths and masks

        /// <summary>The id of a mask given by id or name; an empty value gives the structure mask.</summary>
        public int LookupMaskName(string maskIdOrName)
        {
            // An empty value falls back to the configured structure mask, which Login fills from
            // the server when it is unset.
            if (string.IsNullOrEmpty(maskIdOrName))
                maskIdOrName = m_config.StructureMaskID;
            ELODocMask mask = MaskCache[maskIdOrName];
            if (mask == null)
                throw new ArgumentException("Unknown mask: " + maskIdOrName);
            return mask.ID;
        }

        /// <summary>The ids from the archive root (with includeRoot) down to the entry, joined by delimiter.</summary>
        public string GetArcPathIdList(string objId, string delimiter, bool includeRoot)
        {
            List<string> ids = new List<string>();
            Sord s = m_conn.checkoutSord(objId, SordC.mbLean);
            // Walks up one parent at a time, one server call per level, inserting each id at the
            // front so the list runs from the root down; e.g. entry 57 in folder 12 below archive
            // 1 gives 1/12/57 with includeRoot and 12/57 without, using "/" as the delimiter.
            while (s.type != SordC.TYPE_ARCHIVE)
            {
                ids.Insert(0, s.id.ToString());
                s = m_conn.checkoutSord(s.parentId.ToString(), SordC.mbLean);
            }
            if (includeRoot)
                ids.Insert(0, s.id.ToString());
            return string.Join(delimiter, ids.ToArray());
        }

        /// <summary>
        /// Follows a path of names (split by delimiter) from startId (empty = archive root) and returns the id
        /// (with returnGuid the guid) of the entry it leads to; "" when a name is missing. With create, missing
        /// folders are created with folderMask (empty = structure mask) and folderType (empty = parent's type + 1).
        /// </summary>
        public string LookupRepositoryPath(string path, string delimiter, bool create, string folderMask, string folderType, string startId, bool returnGuid = false)
        {
            // Id 1 is used as the archive root.
            Sord current = m_conn.checkoutSord(string.IsNullOrEmpty(startId) ? "1" : startId, SordC.mbLean);
            // Empty segments are dropped, so leading, doubled or trailing delimiters change
            // nothing; a null or empty path returns the start entry itself.
            foreach (string name in (path ?? string.Empty).Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries))
            {
                FindInfo fi = new FindInfo { findChildren = new FindChildren { parentId = current.id.ToString() } };
                // Lists all children of the current entry and takes the first whose name matches,
                // ignoring case.
                Sord next = FindAll(fi).FirstOrDefault(c => string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase));
                if (next == null)
                {
                    if (!create)
                        return string.Empty;
                    Sord folder = new Sord
                    {
                        id = -1,
                        parentId = current.id,
                        name = name,
                        mask = LookupMaskName(folderMask),
                        type = string.IsNullOrEmpty(folderType) ? Math.Min(current.type == SordC.TYPE_ARCHIVE ? 1 : current.type + 1, SordC.LBT_DOCUMENT - 1) : int.Parse(folderType)
                    };
                    // Reads the new folder back so the next level starts from its server id and
                    // type.
                    next = m_conn.checkoutSord(m_conn.checkinSord(folder, SordC.mbAll).ToString(), SordC.mbLean);
                }
                current = next;
            }
            return returnGuid ? current.guid : current.id.ToString();
        }

        public ELODocMaskName[] GetKeywordingFormNames2()
        {
            // Built from the masks the cache loaded for this session.
            return MaskCache.Masks.Select(m => new ELODocMaskName { ID = m.ID, Name = m.Name }).ToArray();
        }

        public ELOSordType[] GetSordTypes()
        {
            // Icon bytes become images through ToImage; a missing icon gives null.
            return m_conn.getSordTypes().Select(t => new ELOSordType { ID = t.id, Name = t.name, Extensions = t.extensions, Icon = ToImage(t.icon) }).ToArray();
        }

        public ELOColorList GetColorList()
        {
            ELOColorList list = new ELOColorList();
            list.AddRange(m_conn.getColors().Select(c => new ELOColor { ID = c.id, Name = c.name, RGB = c.RGB }));
            return list;
        }

        static Image ToImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            using (MemoryStream ms = new MemoryStream(data))
            using (Image img = Image.FromStream(ms))
                return new Bitmap(img);
        }

        #endregion

        #region Search

        public ELOFindResult FindFirstSords(ELOFindOptions options)
        {
            // Page size is FindStep, else MaxItems, else 100; e.g. FindStep 0 and MaxItems 250
            // give 250.
            int max = options.FindStep > 0 ? options.FindStep : options.MaxItems > 0 ? options.MaxItems : 100;
            // The search stays open on the server; the result's SearchId is needed for
            // FindNextSords and FindClose.
            return ToFindResult(m_conn.findFirstSords(ToFindInfo(options), max, SordC.mbAll), options);
        }

        public ELOFindResult FindNextSords(ELOFindResult result, int offset, int count)
        {
            // Carries the original options over to each new page's result.
            return ToFindResult(m_conn.findNextSords(result.SearchId, offset, count, SordC.mbAll), result.Options);
        }

        public void FindClose(ELOFindResult result)
        {
            // Does nothing for a null result or one without a search id.
            if (result != null && !string.IsNullOrEmpty(result.SearchId))
                m_conn.findClose(result.SearchId);
        }

        /// <summary>The values of esFieldName (see ELOFindOptions.GetESearchFieldName) over the hits of options, with their counts.</summary>
        public ELOContextTerm[] GetContextTerms(ELOFindOptions options, string esFieldName, int max)
        {
            // Always builds an ESearch query from the options, whatever their SearchMode.
            return m_conn.getContextTerms(ToESearch(options), esFieldName, max)
                .Select(t => new ELOContextTerm { Term = t.term, DocNum = t.docNum }).ToArray();
        }

        /// <summary>The ids of all entries whose keys fieldNames[i] match values[i] (wildcards * and ?), optionally of one mask.</summary>
        public string[] FindIdsByIndex(string[] fieldNames, string[] values, string maskName)
        {
            // FindAll fetches every hit, so all matching ids are collected in memory.
            return FindAll(ToIndexFind(fieldNames, values, maskName)).Select(s => s.id.ToString()).ToArray();
        }

        /// <summary>The id of the first entry whose key fieldName matches value, or "".</summary>
        public string FindFirstSord(string fieldName, string value, string maskName)
        {
            // Asks for a single hit and closes the search at once, so no server search stays open.
            FindResult r = m_conn.findFirstSords(ToIndexFind(new string[] { fieldName }, new string[] { value }, maskName), 1, SordC.mbLean);
            m_conn.findClose(r.searchId);
            return r.sords != null && r.sords.Length > 0 ? r.sords[0].id.ToString() : string.Empty;
        }

        FindInfo ToIndexFind(string[] fieldNames, string[] values, string maskName)
        {
            return new FindInfo
            {
                findByIndex = new FindByIndex
                {
                    maskIds = string.IsNullOrEmpty(maskName) ? null : new string[] { maskName },
                    objKeys = fieldNames.Select((f, i) => new ObjKey { name = f, data = new string[] { values[i] } }).ToArray()
                }
            };
        }

        List<Sord> FindAll(FindInfo fi)
        {
            List<Sord> all = new List<Sord>();
            FindResult r = m_conn.findFirstSords(fi, PageSize, SordC.mbAll);
            try
            {
                while (true)
                {
                    if (r.sords != null)
                        all.AddRange(r.sords);
                    if (!r.moreResults)
                        break;
                    // Each next page starts at the number of hits collected so far, e.g. offsets
                    // 1000, then 2000; a page with null sords adds nothing.
                    r = m_conn.findNextSords(r.searchId, all.Count, PageSize, SordC.mbAll);
                }
            }
            finally
            {
                // Closes the search even when a page request throws.
                m_conn.findClose(r.searchId);
            }
            return all;
        }

        static FindInfo ToFindInfo(ELOFindOptions o)
        {
            FindInfo fi = new FindInfo
            {
                findByType = new FindByType
                {
                    typeStructures = o.IncludeFolders,
                    typeDocuments = o.IncludeDocuments,
                    typeIds = o.TypeID > 0 ? new int[] { o.TypeID } : null
                }
            };
            // ESearch mode ignores ShortName and KeyCriteria; index mode ignores the ESearch
            // filters and the term.
            if (o.SearchMode == SearchMode.ESearch)
            {
                fi.findByESearch = ToESearch(o);
            }
            else
            {
                fi.findByIndex = new FindByIndex
                {
                    name = string.IsNullOrEmpty(o.ShortName) ? null : o.ShortName,
                    maskIds = o.MaskIDList != null && o.MaskIDList.Length > 0 ? o.MaskIDList : null,
                    objKeys = o.KeyCriteria.Select(kvp => new ObjKey { name = kvp.Key, data = new string[] { kvp.Value } }).ToArray()
                };
            }
            return fi;
        }

        static FindByESearch ToESearch(ELOFindOptions o)
        {
            // All filters are joined by AND, and the masks in MaskIDList form one OR group inside
            // it, e.g. a user filter plus masks A and B gives user AND (A OR B).
            AndOperator and = new AndOperator();
            foreach (KeyValuePair<SearchFilterType, string> kvp in o.ESearchFilters)
            {
                switch (kvp.Key)
                {
                    case SearchFilterType.User:
                        and.queryObjectList.Add(new QueryFilter(SearchFieldE.owner, null, new StringSingleValue(kvp.Value)));
                        break;
                    case SearchFilterType.XDate:
                        and.queryObjectList.Add(new QueryFilter(SearchFieldE.xdate, null, new StringSingleValue(kvp.Value)));
                        break;
                    case SearchFilterType.Type:
                        // The Type value must be integer text, or long.Parse throws.
                        and.queryObjectList.Add(new QueryFilter(SearchFieldE.type, null, new IntSingleValue(long.Parse(kvp.Value))));
                        break;
                    case SearchFilterType.Mask:
                        and.queryObjectList.Add(new QueryFilter(SearchFieldE.mask, null, new StringSingleValue(kvp.Value)));
                        break;
                    case SearchFilterType.MaskLine:
                        // The value is field|value, split at the first bar only, so the value part
                        // may itself contain bars; a value without a bar adds no filter.
                        string[] parts = kvp.Value.Split(new char[] { '|' }, 2);
                        if (parts.Length == 2)
                            and.queryObjectList.Add(new QueryFilter(SearchFieldE.maskLines, parts[0], new StringSingleValue(parts[1])));
                        break;
                }
            }
            if (o.MaskIDList != null && o.MaskIDList.Length > 0)
            {
                OrOperator masks = new OrOperator();
                foreach (string m in o.MaskIDList)
                    masks.queryObjectList.Add(new QueryFilter(SearchFieldE.mask, null, new StringSingleValue(m)));
                and.queryObjectList.Add(masks);
            }

            FindByESearch es = new FindByESearch();
            // A null term is sent as an empty string.
            es.searchParams.term = o.SearchTerm ?? string.Empty;
            es.searchParams.searchIn = (long)o.SearchIn;
            es.searchParams.queryOperator = and;
            return es;
        }

        static ELOFindResult ToFindResult(FindResult r, ELOFindOptions options)
        {
            ELOFindResult result = new ELOFindResult
            {
                SearchId = r.searchId,
                Options = options,
                MoreResults = r.moreResults,
                EstimatedCount = r.estimatedCount
            };
            // A page without sords gives a result with no nodes.
            if (r.sords != null)
                foreach (Sord s in r.sords)
                    result.Nodes.Add(new ELORepositoryNode(s));
            return result;
        }

        #endregion

        #region Users and rights

        /// <summary>All users and groups (idsOrNames null), or those with the given ids or names; without includeGroups only users.</summary>
        public ELOUserInfoList GetUserInfos(string[] idsOrNames, bool includeGroups)
        {
            ELOUserInfoList list = new ELOUserInfoList();
            // idsOrNames goes to checkoutUsers unchanged; groups are dropped here unless
            // includeGroups is set.
            foreach (UserInfo ui in m_conn.checkoutUsers(idsOrNames))
                if (includeGroups || ui.type != UserInfoC.TYPE_GROUP)
                    list.Add(ToUserInfo(ui));
            return list;
        }

        /// <summary>The rights of each user on the entry, in the order of users (null for a null user).</summary>
        public ELOAccessResult[] HasAccess(ELOUserInfo[] users, string objectId)
        {
            ELOAccessResult[] results = new ELOAccessResult[users.Length];
            for (int i = 0; i < users.Length; i++)
            {
                if (users[i] == null)
                    continue;
                // One server call per non-null user.
                int access = m_conn.getAccess(users[i].ID, objectId);
                results[i] = new ELOAccessResult
                {
                    UserID = users[i].ID,
                    Access = access,
                    ReadAccess = (access & AccessC.LUR_READ) != 0
                };
            }
            return results;
        }

        static ELOUserInfo ToUserInfo(UserInfo u)
        {
            return new ELOUserInfo
            {
                ID = u.id,
                UserName = u.name,
                IsGroup = u.type == UserInfoC.TYPE_GROUP,
                Flags = u.flags,
                Flags2 = u.flags2,
                GroupList = u.groupList ?? new int[0],
                Email = u.email,
                NTName = u.ntName,
                GivenName = u.givenName,
                SurName = u.surName,
                Annotation = u.desc,
                Postbox = u.postbox,
                Guid = u.guid,
                Parent = u.parent,
                SuperiorId = u.superiorId >= 0 ? (int?)u.superiorId : null,
                IsAdmin = u.isAdmin,
                IsLocked = u.isLocked,
                IsInteractive = u.interactive
            };
        }

        #endregion

        #region Documents

        /// <summary>The versions of a document, newest first, without deleted ones; docVersionId (if given) picks one.</summary>
        public ELODocVersion[] GetDocumentVersions(string docVersionId, string objId)
        {
            Document doc = m_conn.checkoutDoc(objId);
            // A missing docs array counts as no versions; deleted versions are always dropped, and
            // docVersionId must equal the version id's text exactly.
            return (doc.docs ?? new DocVersion[0])
                .Where(v => !v.deleted && (string.IsNullOrEmpty(docVersionId) || v.id.ToString() == docVersionId))
                .Select(ToDocVersion).ToArray();
        }

        public ELODocVersion GetDocumentWorkVersion(string objId)
        {
            Document doc = m_conn.checkoutDoc(objId);
            // Null when no version is flagged as the work version.
            DocVersion v = (doc.docs ?? new DocVersion[0]).FirstOrDefault(d => d.workVersion);
            return v == null ? null : ToDocVersion(v);
        }

        /// <summary>
        /// Downloads the work version of docId ("!objId": its newest version) to fileName, adding the extension
        /// when fileName has none. Reports progress through status; when that returns true the download stops,
        /// the partial file is deleted and false is returned.
        /// </summary>
        public bool DownloadDocument(string docId, ref string fileName, ELOTransferStatus status)
        {
            // A leading ! takes the first non-deleted version listed for the object id after the
            // mark; otherwise the work version is used.
            ELODocVersion version = docId.StartsWith("!") ? GetDocumentVersions(null, docId.Substring(1)).FirstOrDefault() : GetDocumentWorkVersion(docId);
            if (version == null)
                throw new FileNotFoundException("The entry has no document version: " + docId);

            string target = fileName;
            // The extension is added only when the name has none, e.g. out\report with pdf gives
            // out\report.pdf, while out\report.txt is kept.
            if (string.IsNullOrEmpty(Path.GetExtension(target)) && !string.IsNullOrEmpty(version.Extension))
                target += "." + version.Extension.TrimStart('.');

            // status is asked once before anything is read; a true answer there still creates an
            // empty file, which is then deleted.
            bool cancelled = status != null && status.Report(0, version.Size);
            // FileMode.Create overwrites an existing file of that name.
            using (FileStream fs = new FileStream(target, FileMode.Create, FileAccess.Write))
            {
                long offset = 0;
                while (!cancelled)
                {
                    // Reads by byte offset until the server returns a null or empty chunk;
                    // version.Size is only passed on to status.
                    byte[] chunk = m_conn.readDocumentContent(version.ID, offset, ChunkSize);
                    if (chunk == null || chunk.Length == 0)
                        break;
                    fs.Write(chunk, 0, chunk.Length);
                    offset += chunk.Length;
                    cancelled = status != null && status.Report(offset, version.Size);
                }
            }
            // The using block has already closed the stream, so the partial file can be deleted.
            if (cancelled)
            {
                File.Delete(target);
                return false;
            }
            // fileName is changed only on success, to the name actually written.
            fileName = target;
            return true;
        }

        public ELOSordHistory[] GetSordHistory(string objId)
        {
            return m_conn.checkoutSordHistory(objId).Select(h => new ELOSordHistory(h)).ToArray();
        }

        static ELODocVersion ToDocVersion(DocVersion v)
        {
            return new ELODocVersion
            {
                ID = v.id,
                DocumentID = v.objId,
                Version = v.version,
                Extension = v.ext,
                DocumentMD5 = v.md5,
                Size = v.size,
                IsWorkVersion = v.workVersion,
                CreateDate = ELOTools.ConvertISODate(v.createDateIso) ?? DateTime.MinValue,
                OwnerName = v.ownerName,
                Comment = v.comment,
                Deleted = v.deleted
            };
        }

        #endregion

        #region Workflows and flows

        public ELOWorkflowDiagram GetWorkflowDiagram(string guid, WorkflowType type)
        {
            // ELOWorkflowDiagram.ToTypeZ turns the WorkflowType into the value the server call
            // takes.
            return new ELOWorkflowDiagram(m_conn.checkoutWorkFlow(guid, ELOWorkflowDiagram.ToTypeZ(type)));
        }

        public IEnumerable<FlowsTriggerClass> GetManualTriggerFlows()
        {
            // ToList runs the mapping once, so enumerating the result again makes no further
            // server calls.
            return m_conn.getManualTriggerFlows().Select(f => new FlowsTriggerClass
            {
                Id = f.id,
                ActionDefinition = new FlowsActionDefinition { Label = f.label },
                IconId = f.iconId,
                Tile = f.tile
            }).ToList();
        }

        public string[] GetPackageNames()
        {
            return m_conn.getPackageNames();
        }

        /// <summary>SVG bytes by icon id; null = all icons.</summary>
        public Dictionary<string, byte[]> GetFlowsIcons(string[] iconIds)
        {
            return m_conn.getFlowsIcons(iconIds);
        }

        /// <summary>Texts by translation key; language null = the session's language.</summary>
        public Dictionary<string, string> GetTranslations(string language)
        {
            // A null language falls back to the configured Language, which may itself be null.
            return m_conn.getTranslations(language ?? m_config.Language);
        }

        #endregion
    }
}
