// Stand-in for the runtime of the generated programs in src/: the settings file, the context and
// the base class of the procedures. Written from the callers in src/ alone.
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Utils;

namespace GeneXus.Configuration
{
    public static class Config
    {
        /// <summary>The settings file; null reads settings.config beside the program.</summary>
        public static string ConfigFileName { get; set; }

        /// <summary>The settings: each line that is neither blank nor a # comment reads name=value.</summary>
        internal static IEnumerable<(string Name, string Value)> Settings()
        {
            string file = ConfigFileName ?? Path.Combine(AppContext.BaseDirectory, "settings.config");
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                if (!text.StartsWith('#') && equals > 0)
                    yield return (text[..equals].Trim(), text[(equals + 1)..].Trim());
            }
        }
    }
}

namespace GeneXus.Application
{
    public interface IGxContext
    {
        LocalUtil localUtil { get; }
        short Gx_err { get; set; }
        void SetDefaultTheme(string theme);
        IGxDataStore GetDataStore(string name);
        void SetSubmitInitialConfig(IGxContext context);
        void CommitDataStores(string name);
        void CloseConnections();
    }

    public class GxContext : IGxContext
    {
        internal readonly Dictionary<string, GxDataStore> DataStores = new();

        public LocalUtil localUtil { get; } = new LocalUtil();
        public short Gx_err { get; set; }

        /// <summary>A program run from the command line shows nothing, so no theme applies.</summary>
        public void SetDefaultTheme(string theme) { }

        /// <summary>The data store of that name, as DataStoreUtil.LoadDataStores gave it.</summary>
        public IGxDataStore GetDataStore(string name) => DataStores[name];

        /// <summary>The settings (Config) belong to the process, so a submitted context has the caller's already.</summary>
        public void SetSubmitInitialConfig(IGxContext context) { }

        /// <summary>Commits what each data store did since its last commit; the name says who commits.</summary>
        public void CommitDataStores(string name)
        {
            foreach (GxDataStore store in DataStores.Values)
                store.Commit();
        }

        /// <summary>Ends each data store's transaction, rolling back what was not committed, and its connection.</summary>
        public void CloseConnections()
        {
            foreach (GxDataStore store in DataStores.Values)
                store.Close();
        }
    }
}

namespace GeneXus.Procedure
{
    public abstract class GXProcedure
    {
        protected IGxContext context;
        protected bool IsMain;

        public abstract void initialize();

        /// <summary>Nothing in the stand-in ends the process: a program ends when its Main returns.</summary>
        protected void exitApplication() { }
    }
}
