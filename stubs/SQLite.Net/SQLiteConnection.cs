// Stand-in for SQLite.Net-PCL (not served here): its connections, handed on to the served sqlite-net-pcl.
// The async connection completes each call at once, as one thread.
using System.Threading.Tasks;

namespace SQLite.Net {
    public class SQLiteConnection : global::SQLite.SQLiteConnection {
        public SQLiteConnection(string databasePath) : base(databasePath) {
        }
    }
}

namespace SQLite.Net.Async {
    public class SQLiteAsyncConnection {
        private readonly SQLiteConnection _connection;

        public SQLiteAsyncConnection(SQLiteConnection connection) {
            _connection = connection;
        }

        public Task<T> GetAsync<T>(object pk) where T : new() => Task.FromResult(_connection.Get<T>(pk));

        public Task<int> DeleteAsync<T>(object primaryKey) => Task.FromResult(_connection.Delete<T>(primaryKey));
    }
}
