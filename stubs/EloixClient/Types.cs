// Stand-in for the index server and its client library: data classes and constants of the client API.
using System;
using System.Collections.Generic;

namespace EloixClient.IndexServer
{
    public class IXException : Exception
    {
        public IXException(string message) : base(message) { }
    }

    public class SordZ
    {
        public SordZ(long bset) { this.bset = bset; }
        public long bset { get; set; }
    }

    public class SordC
    {
        public static readonly SordZ mbLean = new SordZ(0x1FL);
        public static readonly SordZ mbAll = new SordZ(-1L);
        public const int TYPE_ARCHIVE = 9999;
        public const int LBT_DOCUMENT = 254;
    }

    public class AccessC
    {
        public const int LUR_READ = 1;
        public const int LUR_WRITE = 2;
        public const int LUR_DELETE = 4;
        public const int LUR_EDIT = 8;
        public const int LUR_LIST = 16;
        public const int LUR_ALL = 63;
    }

    public class AclItemC
    {
        public const int TYPE_USER = 0;
        public const int TYPE_GROUP = 1;
    }

    public class IdName
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class AclItem
    {
        public int access { get; set; }
        public int id { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public IdName[] andGroups { get; set; }
    }

    public class ObjKey
    {
        public int id { get; set; }
        public string name { get; set; }
        public string[] data { get; set; }
    }

    public class Sord
    {
        public Sord() { }
        public int id { get; set; }
        public string guid { get; set; }
        public int parentId { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public int type { get; set; }
        public int mask { get; set; }
        public string maskName { get; set; }
        public int ownerId { get; set; }
        public string ownerName { get; set; }
        public string IDateIso { get; set; }
        public string XDateIso { get; set; }
        public int lockId { get; set; } = -1;
        public string lockName { get; set; }
        public bool deleted { get; set; }
        public string deleteDateIso { get; set; }
        public int kind { get; set; } = -1;
        public int childCount { get; set; }
        public int access { get; set; }
        public ObjKey[] objKeys { get; set; }
        public AclItem[] aclItems { get; set; }
    }

    public class FindChildren
    {
        public string parentId { get; set; }
    }

    public class FindByIndex
    {
        public string name { get; set; }
        public string[] maskIds { get; set; }
        public ObjKey[] objKeys { get; set; }
    }

    public class FindByType
    {
        public bool typeStructures { get; set; } = true;
        public bool typeDocuments { get; set; } = true;
        public int[] typeIds { get; set; }
    }

    public class FindInfo
    {
        public FindChildren findChildren { get; set; }
        public FindByIndex findByIndex { get; set; }
        public FindByType findByType { get; set; }
        public esearch.FindByESearch findByESearch { get; set; }
        public bool inclDeleted { get; set; }
    }

    public class FindResult
    {
        public string searchId { get; set; }
        public bool moreResults { get; set; }
        public int estimatedCount { get; set; }
        public Sord[] sords { get; set; }
        public ReportInfo[] reportInfos { get; set; }
        public WFDiagram[] workflows { get; set; }
    }

    public class ContextTerm
    {
        public string term { get; set; }
        public int docNum { get; set; }
    }

    public class DeleteOptions
    {
        public string maxTStamp { get; set; }
        public bool deleteFinally { get; set; }
        public bool deleteDocumentVersionsOnly { get; set; }
    }

    public class JobState
    {
        public string jobGuid { get; set; }
        public string jobName { get; set; }
        public bool jobRunning { get; set; }
        public int countProcessed { get; set; }
        public string startDateIso { get; set; }
        public string endDateIso { get; set; }
        public string procInfo { get; set; }
    }

    public class DocMaskLineC
    {
        public const int TYPE_TEXT = 3000;
    }

    public class DocMaskLine
    {
        public int id { get; set; }
        public string key { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public bool important { get; set; }
    }

    public class DocMask
    {
        public int id { get; set; }
        public string guid { get; set; }
        public string name { get; set; }
        public DocMaskLine[] lines { get; set; }
    }

    public class SordType
    {
        public int id { get; set; }
        public string name { get; set; }
        public string[] extensions { get; set; }
        public byte[] icon { get; set; }
    }

    public class ColorData
    {
        public int id { get; set; }
        public string name { get; set; }
        public int RGB { get; set; }
    }

    public class UserInfoC
    {
        public const int TYPE_USER = 0;
        public const int TYPE_GROUP = 1;
        public const int ID_EVERYONE = 9999;
    }

    public class UserInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int flags { get; set; }
        public int flags2 { get; set; }
        public int[] groupList { get; set; }
        public string email { get; set; }
        public string ntName { get; set; }
        public string givenName { get; set; }
        public string surName { get; set; }
        public string desc { get; set; }
        public string postbox { get; set; }
        public string guid { get; set; }
        public int parent { get; set; }
        public int superiorId { get; set; } = -1;
        public bool isAdmin { get; set; }
        public bool isLocked { get; set; }
        public bool interactive { get; set; }
    }

    public class ServerInfo
    {
        public string archiveName { get; set; }
        public string docServerUrl { get; set; }
        public string structureMaskId { get; set; }
        public string version { get; set; }
    }

    public class DocVersion
    {
        public int id { get; set; }
        public int objId { get; set; }
        public string version { get; set; }
        public string ext { get; set; }
        public string md5 { get; set; }
        public long size { get; set; }
        public bool workVersion { get; set; }
        public string createDateIso { get; set; }
        public string ownerName { get; set; }
        public string comment { get; set; }
        public bool deleted { get; set; }
        public string deleteDateIso { get; set; }
    }

    public class Document
    {
        public int objId { get; set; }
        public DocVersion[] docs { get; set; }
    }

    public class SordHistKey
    {
        public int keyNo { get; set; }
        public string keyName { get; set; }
        public string keyData { get; set; }
    }

    public class SordHist
    {
        public int objId { get; set; }
        public string userName { get; set; }
        public string dateIso { get; set; }
        public string workstation { get; set; }
        public SordHistKey[] histKeys { get; set; }
    }

    public class FindReportInfo
    {
        public string objId { get; set; }
    }

    public class ReportInfo
    {
        public string actTimeISO { get; set; }
        public string userName { get; set; }
        public string action { get; set; }
        public string objId { get; set; }
        public string comment { get; set; }
    }

    public class WFTypeZ
    {
        public WFTypeZ(long bset) { this.bset = bset; }
        public long bset { get; set; }
    }

    public class WFTypeC
    {
        public const int TYPE_TEMPLATE = 1;
        public const int TYPE_ACTIVE = 2;
        public const int TYPE_FINISHED = 4;
        public static readonly WFTypeZ TEMPLATE = new WFTypeZ(TYPE_TEMPLATE);
        public static readonly WFTypeZ ACTIVE = new WFTypeZ(TYPE_ACTIVE);
        public static readonly WFTypeZ FINISHED = new WFTypeZ(TYPE_FINISHED);
    }

    public class WFDiagramZ
    {
        public WFDiagramZ(long bset) { this.bset = bset; }
        public long bset { get; set; }
    }

    public class WFDiagramC
    {
        public static readonly WFDiagramZ mbLean = new WFDiagramZ(0x1FL);
    }

    public class WFNodeC
    {
        public const int TYPE_BEGINNODE = 1;
        public const int TYPE_ENDNODE = 4;
    }

    public class WFNode
    {
        public int id { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string userName { get; set; }
        public int posX { get; set; }
        public int posY { get; set; }
    }

    public class WFNodeAssoc
    {
        public int nodeFrom { get; set; }
        public int nodeTo { get; set; }
    }

    public class WFNodeMatrix
    {
        public WFNodeAssoc[] assocs { get; set; }
    }

    public class WFDiagram
    {
        public int id { get; set; }
        public string guid { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string ownerName { get; set; }
        public string objId { get; set; }
        public string startDateIso { get; set; }
        public string completionDateIso { get; set; }
        public string timeLimitIso { get; set; }
        public bool overTimeLimit { get; set; }
        public WFNode[] nodes { get; set; }
        public WFNodeMatrix matrix { get; set; }
    }

    public class FindWorkflowInfo
    {
        public WFTypeZ type { get; set; }
        public string name { get; set; }
        public string startDateIso { get; set; }
        public bool overTimeLimit { get; set; }
        public string objId { get; set; }
    }

    public class FlowInfo
    {
        public string id { get; set; }
        public string name { get; set; }
        public string label { get; set; }
        public string iconId { get; set; }
        public bool tile { get; set; }
        public string packageName { get; set; }
    }
}
