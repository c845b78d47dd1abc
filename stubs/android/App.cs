// Stand-in for Mono.Android's Android.App, Android.Content, Android.OS and Android.Net types the app
// calls: activities on the stand-in's UI thread, intents, dialogs, fragments, permissions, storage.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { M = 23, Q = 29 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always reports Q (29) in this stub, unlike Android, where it is the device's API
            /// level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        /// <summary>The folder in EXTERNAL_STORAGE, by default sdcard under the user's home.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(
            System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
            ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "sdcard"));
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Portrait = 1 }

    [Flags]
    public enum ConfigChanges { KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1 }

    public class PackageInfo
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager
    {
        /// <summary>
        /// Ignores the package name and the flags and only fills VersionName from the manifest,
        /// unlike Android, which looks up the named package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { VersionName = Host.ManifestValue("versionName") };
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public virtual Context ApplicationContext => Host.App;
        public string PackageName => Host.ManifestValue("package");
        public PackageManager PackageManager { get; } = new PackageManager();
        public AssetManager Assets { get; } = new AssetManager();
        public string GetString(int resId) => Host.GetString(resId);
        public virtual void StartActivity(Intent intent) => Host.Post(() => Host.Launch(intent));
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
    }

    public class Application : Context { }

    /// <summary>The files of the app's Assets folder.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Host.AppDir, "Assets", fileName));
    }

    [Flags]
    public enum ActivityFlags { ReorderToFront = 0x20000, ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        internal Type Component { get; }
        internal Intent Target { get; private set; }
        public string Action { get; }
        public Android.Net.Uri Data { get; }

        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        /// <summary>
        /// SetFlags and SetType ignore their argument and return the intent unchanged in this stub,
        /// unlike Android, which stores both on the intent.
        /// </summary>
        public Intent SetFlags(ActivityFlags flags) => this;
        public Intent SetType(string type) => this;
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out string v) ? v : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser) { Target = target };
            return chooser.PutExtra("android.intent.extra.TITLE", title);
        }
    }

    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        ViewGroup content;
        public bool IsFinishing { get; private set; }
        public FragmentManager FragmentManager { get; }

        public Activity() { FragmentManager = new FragmentManager(this); }

        internal View Content => content;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        internal virtual void OnCreated() { }

        internal void CallCreate() { OnCreate(null); OnCreated(); }
        internal void CallResume() => OnResume();
        internal void CallPause() => OnPause();
        internal void CallDestroy() => OnDestroy();

        public void SetContentView(int layoutResID)
        {
            content = new ViewGroup(this);
            content.AddView(Host.Inflate(layoutResID, this));
        }

        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (Host.OnUiThread) action(); else Host.Post(action);
        }

        public void Finish()
        {
            IsFinishing = true;
            Host.Post(() => Host.Finish(this));
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public Permission CheckSelfPermission(string permission) =>
            Host.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
    }

    public class Dialog
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public Window Window { get; } = new Window();
        public void Show() => Host.Invoke(() => { if (!Host.Dialogs.Contains(this)) Host.Dialogs.Add(this); });
        /// <summary>
        /// Hide removes the dialog here just as Dismiss does, unlike Android, where a hidden dialog
        /// only stops showing and can be shown again.
        /// </summary>
        public void Hide() => Dismiss();
        public void Dismiss() => Host.Invoke(() => Host.Dialogs.Remove(this));
    }

    public class AlertDialog : Dialog
    {
        internal string Title, Message;
        internal readonly Dictionary<string, (string text, EventHandler<DialogClickEventArgs> handler)> Buttons =
            new Dictionary<string, (string, EventHandler<DialogClickEventArgs>)>();

        public AlertDialog(Context context) : base(context) { }

        /// <summary>Runs the button's handler and closes the dialog; false when it has no such button.</summary>
        internal bool Press(string which)
        {
            if (!Buttons.TryGetValue(which, out var button)) return false;
            Dismiss();
            button.handler?.Invoke(this, new DialogClickEventArgs());
            return true;
        }

        public class Builder
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons["ok"] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons["cancel"] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons["neutral"] = (text, handler); return this; }
            public AlertDialog Create() => dialog;
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        /// <summary>
        /// The indeterminate argument is ignored in this stub; Android uses it to choose an
        /// indeterminate progress style.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context) { Title = title, Message = message };
            dialog.Show();
            return dialog;
        }
    }

    public class Fragment
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public string GetString(int resId) => Host.GetString(resId);
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        internal View View { get; private set; }

        public void Show(FragmentTransaction transaction, string tag)
        {
            Activity = transaction.Manager.Activity;
            Host.Post(() =>
            {
                OnCreate(null);
                Dialog = new Dialog(Activity);
                View = OnCreateView(LayoutInflater.From(Activity), null, null);
                OnActivityCreated(null);
                Host.Dialogs.Add(this);
            });
        }

    }

    public class FragmentManager
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
    }

    public class FragmentTransaction
    {
        internal FragmentTransaction(FragmentManager manager) { Manager = manager; }
        internal FragmentManager Manager { get; }
    }
}
