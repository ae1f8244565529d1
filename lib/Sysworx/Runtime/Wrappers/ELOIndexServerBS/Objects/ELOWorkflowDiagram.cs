/*
 * Extends the server's WFDiagram with a copy constructor and with Guid and Type properties that
 * turn the raw type field into WorkflowType. ToTypeZ goes the other way, from WorkflowType to the
 * server's type constant.
 */
using EloixClient.IndexServer;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects
{
    /// <summary>A workflow or workflow template (the server's WFDiagram).</summary>
    public class ELOWorkflowDiagram : WFDiagram
    {
        /// <summary>
        /// Only the fields listed here are taken from d; any other WFDiagram field keeps its
        /// default.
        /// </summary>
        public ELOWorkflowDiagram(WFDiagram d)
        {
            id = d.id;
            guid = d.guid;
            name = d.name;
            type = d.type;
            ownerName = d.ownerName;
            objId = d.objId;
            startDateIso = d.startDateIso;
            completionDateIso = d.completionDateIso;
            timeLimitIso = d.timeLimitIso;
            overTimeLimit = d.overTimeLimit;
            nodes = d.nodes;
            matrix = d.matrix;
        }

        public string Guid { get { return guid; } }

        public WorkflowType Type
        {
            get
            {
                if (type == WFTypeC.TYPE_TEMPLATE)
                    return WorkflowType.Template;
                // Any type other than template or finished, including unknown values, reads as
                // Active.
                return type == WFTypeC.TYPE_FINISHED ? WorkflowType.Finished : WorkflowType.Active;
            }
        }

        public static WFTypeZ ToTypeZ(WorkflowType type)
        {
            switch (type)
            {
                case WorkflowType.Template: return WFTypeC.TEMPLATE;
                case WorkflowType.Finished: return WFTypeC.FINISHED;
                // Active, and any value outside the enum, map to WFTypeC.ACTIVE.
                default: return WFTypeC.ACTIVE;
            }
        }

        public override string ToString()
        {
            return name;
        }
    }
}
