/*
 * Hands out new connections, plain or async, to MoneyInOut.db3 in the personal folder, which is
 * created if missing; each caller owns and disposes what it gets.
 */
using System;
using System.IO;
using SQLite.Net;
using SQLite.Net.Async;

namespace MoneyInOut {
    public class SQLite_Android {
        private readonly string _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "MoneyInOut.db3");

        public SQLiteConnection GetConnection() {
            return new SQLiteConnection(_path);
        }

        public SQLiteAsyncConnection GetAsyncConnection() {
            return new SQLiteAsyncConnection(GetConnection());
        }
    }
}
