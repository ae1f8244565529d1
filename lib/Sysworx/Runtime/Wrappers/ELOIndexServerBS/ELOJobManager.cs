using System.Collections.Generic;
using System.Collections.ObjectModel;
using EloixClient.IndexServer;

namespace Sysworx.Runtime.Wrappers.ELOIndexServerBS
{
    /// <summary>A server job the program started, with its last known state.</summary>
    public class ELOJobStateHolder
    {
        public JobState State { get; set; }
        public bool IsCleanup { get; set; }
    }

    /// <summary>Keeps the server jobs started in this process.</summary>
    public static class ELOJobManager
    {
        static readonly List<ELOJobStateHolder> s_jobs = new List<ELOJobStateHolder>();

        public static ReadOnlyCollection<ELOJobStateHolder> Jobs
        {
            get { return s_jobs.AsReadOnly(); }
        }

        public static void AddJob(ELOJobStateHolder job)
        {
            s_jobs.Add(job);
        }
    }
}
