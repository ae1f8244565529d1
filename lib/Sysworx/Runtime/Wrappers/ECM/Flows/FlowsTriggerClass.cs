/*
 * Holds a manually started flow's id, label, icon id and tile flag. It can also add that label to
 * a shared list of translation keys. The constructor always creates an action definition, but a
 * caller may later set it to null, and GetTranslationKeys handles that case.
 */
using System.Collections.Generic;

namespace Sysworx.Runtime.Wrappers.ECM.Flows
{
    public delegate void FlowsTriggerEventHandler(object sender, FlowsTriggerClass trigger);

    public class FlowsActionDefinition
    {
        public string Label { get; set; }
    }

    /// <summary>A flow that a user starts by hand.</summary>
    public class FlowsTriggerClass
    {
        public FlowsTriggerClass()
        {
            ActionDefinition = new FlowsActionDefinition();
        }

        public string Id { get; set; }
        public FlowsActionDefinition ActionDefinition { get; set; }
        public string IconId { get; set; }
        public bool Tile { get; set; }

        public string GetIconId()
        {
            return IconId;
        }

        public bool IsTile()
        {
            return Tile;
        }

        /// <summary>
        /// Adds the label only when it is non-empty and not already in keys, comparing
        /// case-sensitively, so keys collected over many flows stay unique; keys itself must not be
        /// null.
        /// </summary>
        public void GetTranslationKeys(List<string> keys)
        {
            string label = ActionDefinition == null ? null : ActionDefinition.Label;
            if (!string.IsNullOrEmpty(label) && !keys.Contains(label))
                keys.Add(label);
        }
    }
}
