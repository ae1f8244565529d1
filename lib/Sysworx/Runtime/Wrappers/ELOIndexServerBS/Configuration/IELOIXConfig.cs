namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration
{
    public interface IELOIXConfig
    {
        string IndexServerURL { get; }
        string UserName { get; }
        string Password { get; }
        bool UseSSO { get; }
        string RunAs { get; }
        string ApplicationID { get; }
        string Language { get; }
        string Country { get; }
        /// <summary>Document server URL; "{0}" stands for the object's GUID.</summary>
        string DocServerURL { get; }
        /// <summary>Mask (id or name) of new folders.</summary>
        string StructureMaskID { get; }
    }
}
