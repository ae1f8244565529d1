namespace Sysworx.Runtime.Wrappers.ECM
{
    /// <summary>Marks the namespace that holds the ECM add-ons (see .Flows).</summary>
    public static class EcmNamespace
    {
    }
}
