/*
 * Declares what the UI code uses from the index server: the session, reading and changing
 * repository entries, searches, lookup lists, users and access rights, document versions and
 * workflows. Object ids travel as strings, and several reads accept either an id or a GUID.
 * Because the interface derives from IDisposable, whoever holds an instance decides when the
 * connection ends. In this code, ArchiveThread calls CheckinDocument, DataLookupCategoryDialog and
 * MaskFieldList read masks through GetKeywordingFormNames2 and MaskCache, and Gen2WebView reads
 * Config.
 */
using System;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>The program's connection to the index server.</summary>
    public interface IELOIXWrapper : IDisposable
    {
        IELOIXConfig Config { get; }
        ELOUserInfo CurrentUser { get; }
        ELOMaskCache MaskCache { get; }

        void Login();
        void Logout();
        string GetArcName();

        ELORepositoryNode ReadNode(string idOrGuid);
        ELORepositoryNode ReadNode(string idOrGuid, ReadNodeFlags flags);
        /// <summary>
        /// DataLookupCategoryDialog calls this with an empty maskFilter, includeDocuments false and
        /// includeReferences true to list a folder's sub-entries.
        /// </summary>
        ELORepositoryNodeCollection CollectChildList(string parentId, string maskFilter, bool includeDocuments, bool includeReferences);
        void SetShortDescription(string idOrGuid, string shortName);
        void CreateReference(string objId, string newParentId);
        void MoveObject(string objId, string newParentId);
        void DeleteObject(string objId, bool deleteFinally);
        void DeleteReference(string objId, string parentId);
        void WriteNode(ELORepositoryNode node);
        /// <summary>
        /// Returns the new object id as text; ArchiveThread stores a null return as "".
        /// </summary>
        string CheckinDocument(string parentId, string filePath, string shortName);

        int LookupMaskName(string maskIdOrName);
        string GetArcPathIdList(string objId, string delimiter, bool includeRoot);
        /// <summary>
        /// returnGuid is optional, and callers that leave it out pass false.
        /// </summary>
        string LookupRepositoryPath(string path, string delimiter, bool create, string folderMask, string folderType, string startId, bool returnGuid = false);

        /// <summary>
        /// The ELOFindResult returned here is what FindNextSords and FindClose take, so a search
        /// runs as a first, next, close sequence on the same result.
        /// </summary>
        ELOFindResult FindFirstSords(ELOFindOptions options);
        ELOFindResult FindNextSords(ELOFindResult result, int offset, int count);
        void FindClose(ELOFindResult result);
        ELOContextTerm[] GetContextTerms(ELOFindOptions options, string esFieldName, int max);
        string[] FindIdsByIndex(string[] fieldNames, string[] values, string maskName);
        string FindFirstSord(string fieldName, string value, string maskName);

        ELODocMaskName[] GetKeywordingFormNames2();
        ELOSordType[] GetSordTypes();
        ELOColorList GetColorList();
        ELOUserInfoList GetUserInfos(string[] idsOrNames, bool includeGroups);
        ELOAccessResult[] HasAccess(ELOUserInfo[] users, string objectId);

        ELODocVersion[] GetDocumentVersions(string docVersionId, string objId);
        ELODocVersion GetDocumentWorkVersion(string objId);
        /// <summary>
        /// fileName is passed by ref, so the call can hand back a different name from the one
        /// passed in.
        /// </summary>
        bool DownloadDocument(string docId, ref string fileName, ELOTransferStatus status);
        ELOSordHistory[] GetSordHistory(string objId);

        ELOWorkflowDiagram GetWorkflowDiagram(string guid, WorkflowType type);
    }
}
