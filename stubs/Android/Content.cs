// Stand-in for Mono.Android's contexts, intents, shared preferences, resources, external storage, Uri and
// Java.IO files: preferences and files live on this machine's disk, in the app's folder (HOME) and in
// external storage (EXTERNAL_STORAGE, else HOME/sdcard).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Android {
    public static class Resource {
        public static class Id {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Content {
    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, ClearWhenTaskReset = 0x80000, NewTask = 0x10000000 }

    public enum FileCreationMode { Private = 0 }

    public class Context {
        /// <summary>
        /// Each call reads the file into a new object, where Android hands back one shared instance
        /// per name, so values put through one object reach another only after a commit and a fresh
        /// call.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);
    }

    public interface ISharedPreferences {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    // A JSON file in the app's folder, as Android keeps an XML one.
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        internal SharedPreferences(string name) {
            _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "shared_prefs", name + ".json");
            if (File.Exists(_path)) {
                _values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path));
            }
        }

        public string GetString(string key, string defValue) => _values.TryGetValue(key, out var value) ? value : defValue;

        /// <summary>
        /// The editor is the preferences object itself, so a PutString shows in GetString before
        /// Commit, unlike Android, where an editor's changes stay hidden until committed.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value) {
            _values[key] = value;
            return this;
        }

        public bool Commit() {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(_values));
            // Always true here; a failed write throws, where Android's Commit gives false.
            return true;
        }
    }

    public class Intent {
        public const string ActionView = "android.intent.action.VIEW";
        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(Context packageContext, Type type) {
            Component = type;
        }

        public Intent(string action) {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action) {
            Data = uri;
        }

        public Type Component { get; }
        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent PutExtra(string name, object value) {
            _extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => _extras.TryGetValue(name, out var value) ? (int)value : defaultValue;

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var value) ? (bool)value : defaultValue;

        public Intent SetDataAndType(Android.Net.Uri data, string type) {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags) {
            Flags = flags;
            return this;
        }

        public override string ToString() => $"{Action} {Data} {Type}".TrimEnd();
    }
}

namespace Android.Content.Res {
    public class Resources {
        public string GetString(int id) => Phone.String(Phone.Name("String", id));
    }
}

namespace Android.Runtime {
    public class GeneratedEnumAttribute : Attribute {
    }
}

namespace Android.OS {
    public class Bundle {
    }

    public static class Environment {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
            ?? Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "sdcard"));
    }
}

namespace Android.Net {
    public class Uri {
        private readonly string _uri;

        private Uri(string uri) {
            _uri = uri;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public override string ToString() => _uri;
    }
}

namespace Java.IO {
    public class File {
        public File(string path) {
            AbsolutePath = Path.GetFullPath(path);
        }

        public File(File dir, string name) : this(Path.Combine(dir.AbsolutePath, name)) {
        }

        public string AbsolutePath { get; }

        // As Java's: false, not an exception, when the folder can't be made.
        public bool Mkdir() {
            try {
                // Unlike Java's mkdir, this also makes missing parent folders and gives true for a
                // folder that already exists.
                return Directory.CreateDirectory(AbsolutePath).Exists;
            } catch (IOException) {
                return false;
            }
        }

        public bool CanRead() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
    }

    // Writes at once, as one thread: the awaits in the app complete before the next line runs.
    public class FileOutputStream : IDisposable {
        private readonly FileStream _stream;

        public FileOutputStream(File file) {
            _stream = new FileStream(file.AbsolutePath, FileMode.Create);
        }

        public Task WriteAsync(byte[] buffer) {
            _stream.Write(buffer);
            return Task.CompletedTask;
        }

        public Task FlushAsync() {
            _stream.Flush();
            return Task.CompletedTask;
        }

        public void Close() => _stream.Dispose();

        public void Dispose() => Close();
    }
}
