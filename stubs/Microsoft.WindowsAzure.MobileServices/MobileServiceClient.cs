// Stand-in for the Microsoft.WindowsAzure.MobileServices package (not served here): only the members
// the app calls. There is no Azure backend: a table is kept locally, as a JSON file
// mobileservice-<Type>.json in DefaultDatabasePath (the app's data folder: $QUABETRO_DATA, else
// ~/.quabeTro). Insert gives a new string Id and a [Version]; Update and Delete find the row by Id,
// and Update refuses a row whose [Version] is not the stored one.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        public MobileServiceClient(string mobileAppUri)
        {
            MobileAppUri = new Uri(mobileAppUri);
        }

        public Uri MobileAppUri { get; }

        public static string DefaultDatabasePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("QUABETRO_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quabeTro");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Each call builds a fresh table over the local JSON file; the client's MobileAppUri is
        /// never used for it.
        /// </summary>
        public IMobileServiceTable<T> GetTable<T>() => new MobileServiceTable<T>();
    }

    // Marks the property holding the row version.
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class VersionAttribute : Attribute
    {
    }

    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector);
        Task<List<T>> ToListAsync();
        Task<MobileServiceCollection<T, T>> ToCollectionAsync();
    }

    public interface IMobileServiceTable<T> : IMobileServiceTableQuery<T>
    {
        Task<T> InsertAsync(T instance);
        Task UpdateAsync(T instance);
        Task DeleteAsync(T instance);
    }

    public class MobileServiceCollection<TTable, TCol> : ObservableCollection<TCol>
    {
        public MobileServiceCollection(IEnumerable<TCol> items) : base(items)
        {
        }
    }

    internal sealed class MobileServiceTable<T> : IMobileServiceTable<T>
    {
        static readonly object Gate = new object();
        readonly Func<IEnumerable<T>, IEnumerable<T>> query;

        public MobileServiceTable() : this(rows => rows) { }

        MobileServiceTable(Func<IEnumerable<T>, IEnumerable<T>> query) => this.query = query;

        static string FilePath => Path.Combine(MobileServiceClient.DefaultDatabasePath, "mobileservice-" + typeof(T).Name + ".json");
        static PropertyInfo IdProperty => typeof(T).GetProperty("Id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        static PropertyInfo VersionProperty => typeof(T).GetProperties().FirstOrDefault(p => p.IsDefined(typeof(VersionAttribute)));

        /// <summary>
        /// The expression is compiled and run in memory over the rows read from the file, so any
        /// predicate works here; the real SDK turns it into an OData query for the server and
        /// rejects expressions it cannot translate.
        /// </summary>
        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            var test = predicate.Compile();
            return new MobileServiceTable<T>(rows => query(rows).Where(test));
        }

        public IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var key = keySelector.Compile();
            return new MobileServiceTable<T>(rows => query(rows).OrderByDescending(key));
        }

        public Task<List<T>> ToListAsync()
        {
            // Every call rereads and deserialises the whole JSON file under a lock shared by all
            // tables of this T, and it finishes before returning; nothing goes over the network.
            lock (Gate)
                return Task.FromResult(query(Load().Select(r => r.ToObject<T>())).ToList());
        }

        public async Task<MobileServiceCollection<T, T>> ToCollectionAsync() =>
            new MobileServiceCollection<T, T>(await ToListAsync());

        public Task<T> InsertAsync(T instance)
        {
            if (instance == null) throw new ArgumentNullException(nameof(instance));
            lock (Gate)
            {
                var rows = Load();
                var id = IdOf(instance);
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                    IdProperty?.SetValue(instance, id);
                }
                else if (rows.Any(r => RowId(r) == id))
                    throw new InvalidOperationException($"A row with Id '{id}' already exists in {typeof(T).Name}.");
                VersionProperty?.SetValue(instance, NewVersion());
                rows.Add(JObject.FromObject(instance));
                Save(rows);
            }
            return Task.FromResult(instance);
        }

        public Task UpdateAsync(T instance)
        {
            if (instance == null) throw new ArgumentNullException(nameof(instance));
            lock (Gate)
            {
                var rows = Load();
                int i = IndexOf(rows, instance);
                var version = VersionProperty;
                if (version != null)
                {
                    var sent = version.GetValue(instance) as string;
                    var stored = rows[i].ToObject<T>();
                    // A stale version gives a plain InvalidOperationException here, whereas the
                    // real SDK raises MobileServicePreconditionFailedException holding the
                    // server's copy of the row.
                    if (!string.IsNullOrEmpty(sent) && sent != version.GetValue(stored) as string)
                        throw new InvalidOperationException($"The row '{IdOf(instance)}' of {typeof(T).Name} was changed by someone else.");
                    version.SetValue(instance, NewVersion());
                }
                rows[i] = JObject.FromObject(instance);
                Save(rows);
            }
            return Task.CompletedTask;
        }

        public Task DeleteAsync(T instance)
        {
            if (instance == null) throw new ArgumentNullException(nameof(instance));
            lock (Gate)
            {
                var rows = Load();
                rows.RemoveAt(IndexOf(rows, instance));
                Save(rows);
            }
            return Task.CompletedTask;
        }

        static string IdOf(T instance) => IdProperty?.GetValue(instance)?.ToString();

        static string RowId(JObject row) => row.ToObject<T>() is T t ? IdOf(t) : null;

        static int IndexOf(List<JObject> rows, T instance)
        {
            var id = IdOf(instance);
            int i = string.IsNullOrEmpty(id) ? -1 : rows.FindIndex(r => RowId(r) == id);
            if (i < 0) throw new InvalidOperationException($"{typeof(T).Name} has no row with Id '{id}'.");
            return i;
        }

        static string NewVersion() => Guid.NewGuid().ToString("N");

        static List<JObject> Load() =>
            File.Exists(FilePath) ? JArray.Parse(File.ReadAllText(FilePath)).OfType<JObject>().ToList() : new List<JObject>();

        static void Save(List<JObject> rows)
        {
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, new JArray(rows).ToString(Formatting.Indented));
            File.Move(tmp, FilePath, true);
        }
    }
}

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    // Raised by a sync push; nothing pushes here, so it is only there to be caught.
    public class MobileServicePushFailedException : InvalidOperationException
    {
        public MobileServicePushFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
