// Stand-in for the index server and its client library: the service interface of a session.
using System.Collections.Generic;

namespace EloixClient.IndexServer
{
    public interface IXServicePortIFAuth
    {
        ServerInfo getServerInfo();
        void logout();

        Sord checkoutSord(string objIdOrGuid, SordZ sordZ);
        int checkinSord(Sord sord, SordZ sordZ);
        Sord checkinDocument(Sord sord, byte[] content, string extension, string comment);
        void moveSord(string objId, string newParentId);
        void addReference(string objId, string parentId);
        void removeReference(string objId, string parentId);
        void deleteSord(string objId);
        bool cleanupStart(DeleteOptions deleteOptions);
        JobState cleanupState();

        FindResult findFirstSords(FindInfo findInfo, int max, SordZ sordZ);
        FindResult findNextSords(string searchId, int idx, int max, SordZ sordZ);
        void findClose(string searchId);
        ContextTerm[] getContextTerms(esearch.FindByESearch findByESearch, string field, int max);

        DocMask[] getMasks();
        SordType[] getSordTypes();
        ColorData[] getColors();
        UserInfo[] checkoutUsers(string[] idsOrNames);
        int getAccess(int userId, string objIdOrGuid);

        Document checkoutDoc(string objIdOrGuid);
        byte[] readDocumentContent(int docVersionId, long offset, int count);
        SordHist[] checkoutSordHistory(string objIdOrGuid);

        FindResult findFirstWorkflows(FindWorkflowInfo findInfo, int max, WFDiagramZ diagramZ);
        WFDiagram checkoutWorkFlow(string flowIdOrGuid, WFTypeZ type);
        WFDiagram createWorkFlow(string name, WFTypeZ type);
        int checkinWorkFlow(WFDiagram diagram);

        FindResult findFirstReportInfos(FindReportInfo findInfo, int max);

        FlowInfo[] getManualTriggerFlows();
        string[] getPackageNames();
        Dictionary<string, byte[]> getFlowsIcons(string[] iconIds);
        Dictionary<string, string> getTranslations(string language);
    }
}
