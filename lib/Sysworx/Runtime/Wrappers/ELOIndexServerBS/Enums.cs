using System;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>Parts of an object to read. The server always returns the complete object, so the flags only state the caller's need.</summary>
    [Flags]
    public enum ReadNodeFlags
    {
        None = 0,
        MainData = 1,
        EditData = 2,
        Keywording = 4,
        GetIds = 8,
        GetFormAndKeywords = 16,
        GetAclItems = 32,
        GetMaskProperties = 64,
        GetKeywords = 128,
        GetNoteHd = 256
    }

    public enum SearchMode
    {
        Standard,
        ESearch
    }

    /// <summary>Fields an ESearch term is looked for in; same values as the client's esearch.ESearchParamsC.</summary>
    [Flags]
    public enum ESearchSearchIn
    {
        Name = 1,
        Desc = 2,
        Filename = 4,
        Fulltext = 8,
        Keywords = 16,
        VersionComment = 32,
        All = 63
    }

    public enum SearchFilterType
    {
        MaskLine,
        User,
        XDate,
        Type,
        Mask
    }

    /// <summary>Order of search results; Default = the server's order.</summary>
    public enum SortOrder
    {
        Default
    }
}
