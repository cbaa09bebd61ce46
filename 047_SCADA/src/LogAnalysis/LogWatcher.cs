/*
 * Reads every file a Watcher reports and feeds it to each resolver: depending on the resolver's
 * flags, its Body becomes the file's full path or its lines, then ResolveFirst is called and the
 * result is stored under the resolver's parameter name.
 */
namespace SCADA.LogAnalysis
{
    using System.Collections.Generic;
    using System.IO;

    public class LogWatcher
    {
        public LogWatcher(Watcher watcher)
        {
            if (watcher != null) watcher.LogCaptrued += Watcher_LogCaptrued;
        }

        public List<Resolver<object>> Resolvers { get; set; }
        string[] fileName;
        string[] fileBody;
        private void Watcher_LogCaptrued(object sender, FileSystemEventArgs e)
        {
            fileName = new[] { e.FullPath };
            fileBody = File.ReadAllLines(e.FullPath);
            var resolverValues = new Dictionary<string, object>();
            // Resolvers must be set before the first event arrives. FileName takes precedence when
            // both flags are set, a resolver with neither flag keeps its previous Body, and a
            // repeated ParameterName makes Add throw.
            Resolvers.ForEach(t =>
            {
                if (t.ResolverType.HasFlag(ResolverType.FileName))
                {
                    t.Body = fileName;
                }
                else if (t.ResolverType.HasFlag(ResolverType.FileContent))
                {
                    t.Body = fileBody;
                }

                var v = t.ResolveFirst();
                resolverValues.Add(t.ParameterName, v);
            });
        }
    }
}
