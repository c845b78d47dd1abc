// Stand-in for the Android platform (Mono.Android): the UI thread, the activity stack, the app's
// resources and what is on the phone's screen. The device console (stubs/device) drives it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("device")]

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    /// <summary>The phone: one UI looper thread, the activities, dialogs and the app's files.</summary>
    internal static class Host
    {
        static BlockingCollection<Action> queue;
        static Thread ui;
        static int pending, busy;
        static long lastWork = System.Environment.TickCount64;

        /// <summary>Where toasts, opened links, shares, ads and permission requests are reported.</summary>
        internal static Action<string> Output = Console.WriteLine;
        internal static readonly List<string> Crashes = new List<string>();
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<object> Dialogs = new List<object>();
        internal static Android.Support.Design.Widget.Snackbar Snackbar;
        internal static (Activity act, string[] perms, int code)? PermissionRequest;
        internal static readonly HashSet<string> Granted = new HashSet<string>();
        internal static Application App = new Application();
        static Assembly appAssembly;
        static readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        static Dictionary<string, string> strings;
        static XDocument manifest;

        internal static Activity Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

        /// <summary>Starts the UI thread and the launcher activity of the app assembly.</summary>
        internal static void Start(Assembly app)
        {
            appAssembly = app;
            // The app's private files folder (MyDocuments) always exists on a phone; .NET on Linux
            // maps MyDocuments to ~/Documents only when that folder exists.
            Directory.CreateDirectory(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "Documents"));
            var q = queue = new BlockingCollection<Action>();
            ui = new Thread(() => Loop(q)) { IsBackground = true, Name = "main" };
            ui.Start();
            Type launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Post(() => Launch(new Intent(App, launcher)));
        }

        /// <summary>Ends the UI thread and forgets the screen and the permissions, as when the app is reinstalled.</summary>
        internal static void Stop()
        {
            if (queue == null) return;
            queue.CompleteAdding();
            ui.Join(5000);
            queue = null;
            Stack.Clear(); Dialogs.Clear(); Snackbar = null; PermissionRequest = null; Crashes.Clear(); Granted.Clear();
            pending = 0;
        }

        static void Loop(BlockingCollection<Action> q)
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (Action a in q.GetConsumingEnumerable())
            {
                // A throwing action is recorded in Crashes and the loop goes on to the next one,
                // unlike Android, where an uncaught exception on the main thread ends the app.
                try { a(); }
                catch (Exception e) { Crashes.Add(e.ToString()); Output?.Invoke("[crash] " + e); }
                finally { lastWork = System.Environment.TickCount64; Interlocked.Decrement(ref pending); }
            }
        }

        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        internal static bool OnUiThread => Thread.CurrentThread == ui;

        internal static void Post(Action a)
        {
            var q = queue;
            if (q == null || q.IsAddingCompleted) return;
            Interlocked.Increment(ref pending);
            try { q.Add(a); } catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }
        }

        internal static void Invoke(Action a) => Invoke<object>(() => { a(); return null; });

        internal static T Invoke<T>(Func<T> f)
        {
            if (OnUiThread) return f();
            T result = default; Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw error;
            return result;
        }

        /// <summary>Work off the UI thread that the screen waits for, such as a network request.</summary>
        internal static void BeginWork() => Interlocked.Increment(ref busy);
        internal static void EndWork() { lastWork = System.Environment.TickCount64; Interlocked.Decrement(ref busy); }

        /// <summary>Waits until the app has had no UI work for quietMs; false after maxMs.</summary>
        internal static bool WaitIdle(int quietMs = 500, int maxMs = 20000)
        {
            long start = System.Environment.TickCount64;
            while (true)
            {
                long now = System.Environment.TickCount64;
                if (pending == 0 && busy == 0 && now - lastWork >= quietMs) return true;
                if (now - start >= maxMs) return false;
                Thread.Sleep(20);
            }
        }

        internal static void Event(string text) => Output?.Invoke(text);

        // ---- activities ----

        internal static void Launch(Intent intent)
        {
            // An intent with no activity type is only reported as a share or an opened link; no
            // other app is started, unlike Android.
            if (intent.Component == null)
            {
                Intent target = intent.Action == Intent.ActionChooser ? intent.Target : intent;
                if (target.Action == Intent.ActionSend) Event("[share] " + target.GetStringExtra(Intent.ExtraText));
                else Event("[open] " + target.Data);
                return;
            }
            var act = (Activity)Activator.CreateInstance(intent.Component);
            Activity prev = Top;
            Stack.Add(act);
            prev?.CallPause();
            act.CallCreate();
            if (!act.IsFinishing && Top == act) act.CallResume();
        }

        internal static void Finish(Activity act)
        {
            if (!Stack.Contains(act)) return;
            bool wasTop = act == Top;
            Stack.Remove(act);
            Dialogs.RemoveAll(d => Owner(d) == act);
            if (Snackbar != null && Snackbar.Owner == act) Snackbar = null;
            if (wasTop) act.CallPause();
            act.CallDestroy();
            if (wasTop) Top?.CallResume();
        }

        internal static Activity Owner(object dialog) => dialog switch
        {
            Dialog d => d.Context as Activity,
            DialogFragment f => f.Activity,
            _ => null,
        };

        // ---- resources ----

        internal static string AppDir => Path.GetDirectoryName(AppAssembly.Location);

        static Assembly AppAssembly => appAssembly ??= AppDomain.CurrentDomain.GetAssemblies()
            .First(a => a.GetCustomAttribute<ResourceDesignerAttribute>() != null);

        /// <summary>Name to value of one nested class of the app's Resource class (Layout, Id, String…).</summary>
        static Dictionary<string, int> Table(string kind)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(kind, out var table))
                {
                    string designer = AppAssembly.GetCustomAttribute<ResourceDesignerAttribute>().FullName;
                    Type t = AppAssembly.GetType(designer + "+" + kind);
                    table = t == null ? new Dictionary<string, int>() : t.GetFields(BindingFlags.Public | BindingFlags.Static)
                        .Where(f => f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
                    ids[kind] = table;
                }
                return table;
            }
        }

        internal static string ResourceName(string kind, int id) => Table(kind).FirstOrDefault(p => p.Value == id).Key;

        internal static int ResourceId(string kind, string name) => Table(kind).TryGetValue(name, out int v) ? v : 0;

        internal static string GetString(int id)
        {
            if (strings == null)
            {
                XDocument doc = XDocument.Load(Path.Combine(AppDir, "Resources", "values", "strings.xml"));
                strings = doc.Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => Unescape(e.Value));
            }
            string name = ResourceName("String", id);
            return name != null && strings.TryGetValue(name, out string s) ? s : throw new Exception("Resources$NotFoundException: String resource ID #0x" + id.ToString("x"));
        }

        /// <summary>As aapt reads a string: outer double quotes dropped, escapes resolved.</summary>
        static string Unescape(string s)
        {
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }

        internal static string Text(string value)
        {
            if (value == null) return null;
            if (value.StartsWith("@string/")) return GetString(ResourceId("String", value.Substring(8)));
            return Unescape(value);
        }

        static XDocument Manifest => manifest ??= XDocument.Load(Path.Combine(AppDir, "Properties", "AndroidManifest.xml"));

        internal static string ManifestValue(string attribute)
        {
            XAttribute a = Manifest.Root.Attributes().FirstOrDefault(x => x.Name.LocalName == attribute);
            return a?.Value;
        }

        static readonly Dictionary<string, Type> viewTypes = typeof(Host).Assembly.GetTypes()
            .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.IsNested)
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        /// <summary>Builds the views of Resources/layout/NAME.xml.</summary>
        internal static View Inflate(int layout, Context context)
        {
            string name = ResourceName("Layout", layout) ?? throw new Exception("Resources$NotFoundException: layout #0x" + layout.ToString("x"));
            XDocument doc = XDocument.Load(Path.Combine(AppDir, "Resources", "layout", name + ".xml"));
            return Build(doc.Root, context);
        }

        static string Attr(XElement e, string name) => e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        static View Build(XElement e, Context context)
        {
            string tag = e.Name.LocalName;
            tag = tag.Substring(tag.LastIndexOf('.') + 1);
            // An unknown tag becomes a plain ViewGroup here, unlike Android, whose inflater throws
            // for a class it cannot find.
            Type type = viewTypes.TryGetValue(tag, out Type t) ? t : typeof(ViewGroup);
            var view = (View)Activator.CreateInstance(type, context);
            string id = Attr(e, "id");
            if (id != null)
            {
                view.IdName = id.Substring(id.IndexOf('/') + 1);
                view.Id = ResourceId("Id", view.IdName);
            }
            // Of a layout element's attributes, only id, text, visibility, checked and menu are
            // read; all the others are ignored, unlike Android's inflater.
            if (Attr(e, "text") is string text && view is Android.Widget.TextView tv) tv.Text = Text(text);
            switch (Attr(e, "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
            }
            if (Attr(e, "checked") == "true" && view is Android.Widget.CompoundButton cb) cb.Checked = true;
            if (Attr(e, "menu") is string menu && view is Android.Support.Design.Widget.NavigationView nav)
                nav.Items.AddRange(LoadMenu(menu.Substring(menu.IndexOf('/') + 1)));
            if (view is ViewGroup group)
                foreach (XElement child in e.Elements()) group.AddView(Build(child, context));
            return view;
        }

        static IEnumerable<MenuItem> LoadMenu(string name)
        {
            XDocument doc = XDocument.Load(Path.Combine(AppDir, "Resources", "menu", name + ".xml"));
            foreach (XElement item in doc.Descendants().Where(x => x.Name.LocalName == "item"))
            {
                string id = Attr(item, "id");
                string idName = id?.Substring(id.IndexOf('/') + 1);
                yield return new MenuItem(idName == null ? 0 : ResourceId("Id", idName), idName, Text(Attr(item, "title")));
            }
        }
    }
}
