// Stand-in for the phone: starts the app's launcher activity on the Android stand-in, prints the
// screen as text and takes the user's taps, one command a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace device
{
    /// <summary>The phone the app runs on. Tests drive it through Start, Run and Events.</summary>
    public class Device : IDisposable
    {
        readonly Action<string> output;
        readonly List<string> events = new List<string>();

        public Device(Action<string> output = null) { this.output = output; }

        /// <summary>Everything reported so far: toasts, opened links, shares, ads, permission requests, crashes.</summary>
        public List<string> Events { get { lock (events) return events.ToList(); } }

        public IReadOnlyList<string> Crashes => Host.Crashes;

        /// <summary>Starts the launcher activity in Italian locale and returns the screen once the app is idle.</summary>
        public string Start()
        {
            var italian = new CultureInfo("it-IT");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = italian;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = italian;
            Host.Output = Report;
            Host.Start(Assembly.Load("casa_sistemi_free"));
            Host.WaitIdle();
            return Screen();
        }

        void Report(string text)
        {
            lock (events) events.Add(text);
            output?.Invoke(text);
        }

        public void Dispose() => Host.Stop();

        /// <summary>Runs one console command and returns the screen after it (or what went wrong).</summary>
        public string Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Screen();
            string error = null;
            if (words[0] == "wait") Thread.Sleep((int)(double.Parse(Arg(words, 1), CultureInfo.InvariantCulture) * 1000));
            else error = Host.Invoke(() => Execute(words));
            Host.WaitIdle();
            return error == null ? Screen() : "! " + error + "\n" + Screen();
        }

        static string Arg(string[] words, int i) => i < words.Length ? words[i] : throw new ArgumentException("missing argument");

        static int Number(string[] words, int i, int fallback) => i < words.Length ? int.Parse(words[i]) : fallback;

        string Execute(string[] w)
        {
            Activity top = Host.Top;
            switch (w[0])
            {
                case "tap":
                    {
                        if (Blocking() != null) return "a dialog is open: answer it or go back";
                        // Any view with that id can be tapped, because there is no enabled or
                        // clickable state to check, unlike a touch on Android, which skips
                        // disabled views.
                        View v = Find(w[1], Number(w, 2, 0));
                        if (v == null) return "no visible view " + w[1];
                        v.PerformClick();
                        return null;
                    }
                case "type":
                    {
                        if (Find(Arg(w, 1), 0) is not TextView t) return "no visible text field " + w[1];
                        // The whole text is set in one assignment, so no key events or text-change
                        // events are raised, unlike typing into an Android EditText.
                        t.Text = w.Length > 2 ? w[2] : "";
                        return null;
                    }
                case "item":
                    {
                        View v = Find(Arg(w, 1), 0);
                        int row = Number(w, 2, 0);
                        if (v is Spinner s && row < s.Adapter?.Count) s.Select(row);
                        else if (v is ListView l && row < l.Adapter?.Count) l.ClickRow(row);
                        else return "no list " + w[1] + " with row " + row;
                        return null;
                    }
                case "seek":
                    {
                        if (Find(Arg(w, 1), 0) is not SeekBar s) return "no seek bar " + w[1];
                        s.SetProgress(Number(w, 2, 0));
                        return null;
                    }
                case "tab":
                    {
                        ViewPager pager = All(top?.Content).OfType<ViewPager>().FirstOrDefault();
                        int page = Number(w, 1, 0);
                        if (pager == null || page >= pager.Children.Count) return "no tab " + page;
                        // The page changes without a page-selected event or a fragment resume,
                        // unlike a swipe on a real ViewPager.
                        pager.CurrentItem = page;
                        return null;
                    }
                case "menu":
                    if (top == null) return "no activity";
                    top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, "home", null));
                    return null;
                case "nav":
                    {
                        foreach (NavigationView nav in All(top?.Content).OfType<NavigationView>())
                            foreach (MenuItem item in nav.Items)
                                if (item.IdName == Arg(w, 1)) { nav.Select(item); return null; }
                        return "no drawer item " + w[1];
                    }
                case "ok":
                case "cancel":
                case "neutral":
                    {
                        AlertDialog d = Host.Dialogs.OfType<AlertDialog>().LastOrDefault(x => x is not ProgressDialog);
                        return d != null && d.Press(w[0]) ? null : "no dialog with a " + w[0] + " button";
                    }
                case "action":
                    {
                        Snackbar bar = Host.Snackbar;
                        if (bar?.Action == null) return "no snackbar action";
                        Host.Snackbar = null;
                        bar.Action(bar.View);
                        return null;
                    }
                case "allow":
                case "deny":
                    {
                        if (Host.PermissionRequest is not (Activity act, string[] perms, int code)) return "no permission request";
                        Host.PermissionRequest = null;
                        if (w[0] == "allow") Host.Granted.UnionWith(perms);
                        Host.Event("[permission] " + (w[0] == "allow" ? "allowed" : "denied"));
                        act.OnRequestPermissionsResult(code, perms, perms.Select(p => w[0] == "allow" ? Permission.Granted : Permission.Denied).ToArray());
                        return null;
                    }
                case "back":
                    {
                        object dialog = Host.Dialogs.LastOrDefault();
                        DrawerLayout drawer = All(top?.Content).OfType<DrawerLayout>().FirstOrDefault(d => d.IsOpen);
                        if (dialog != null) Host.Dialogs.Remove(dialog);
                        else if (drawer != null) drawer.CloseDrawers();
                        else if (top != null) top.OnBackPressed();
                        else return "the app is closed";
                        return null;
                    }
                default:
                    return "unknown command " + w[0];
            }
        }

        /// <summary>An open dialog that takes the touches instead of the activity.</summary>
        static object Blocking() => Host.Dialogs.LastOrDefault(d => d is Dialog);

        /// <summary>The n-th visible view with that id, in the top dialog's view or else the top activity.</summary>
        static View Find(string id, int n)
        {
            View root = Host.Dialogs.OfType<DialogFragment>().LastOrDefault()?.View ?? Host.Top?.Content;
            return Visible(root, 0).Select(p => p.view).Where(v => v.IdName == id).Skip(n).FirstOrDefault();
        }

        static IEnumerable<View> All(View v) => Android.Support.V4.App.FragmentActivity.Descendants(v);

        /// <summary>The views on screen: shown ones, the current pager page, the drawer's menu only when open.</summary>
        static IEnumerable<(View view, int depth)> Visible(View v, int depth)
        {
            if (v == null || v.Visibility != ViewStates.Visible) yield break;
            if (v is NavigationView && !(v.Parent is DrawerLayout d && d.IsOpen)) yield break;
            bool shown = v.IdName != null || (v is TextView t && t.Text != "");
            yield return (v, depth);
            if (v is not ViewGroup g || v is AdapterView || v is RecyclerView) yield break;
            IEnumerable<View> children = g.Children;
            if (v is ViewPager p) children = g.Children.Skip(p.CurrentItem).Take(1);
            foreach (View c in children.ToList())
                foreach (var x in Visible(c, shown ? depth + 1 : depth)) yield return x;
        }

        /// <summary>The top activity's name and views, then any dialog, snackbar or permission request on top.</summary>
        public string Screen() => Host.Invoke(() =>
        {
            var sb = new StringBuilder();
            Activity top = Host.Top;
            sb.AppendLine("== " + (top == null ? "(the app is closed)" : top.GetType().Name));
            Render(sb, top?.Content);
            foreach (object dialog in Host.Dialogs.Where(d => Host.Owner(d) == top || Host.Owner(d) == null))
            {
                if (dialog is ProgressDialog pd) sb.AppendLine($"== progress \"{pd.Title}\": {pd.Message}");
                else if (dialog is AlertDialog ad)
                {
                    sb.AppendLine($"== dialog \"{ad.Title}\": {ad.Message}");
                    sb.AppendLine("   " + string.Join(" ", ad.Buttons.Select(b => $"[{b.Key}: {b.Value.text}]")));
                }
                else if (dialog is DialogFragment f)
                {
                    sb.AppendLine("== dialog " + f.GetType().Name + " (back closes it)");
                    Render(sb, f.View);
                }
            }
            if (Host.Snackbar is Snackbar bar) sb.AppendLine($"== snackbar \"{bar.Text}\"" + (bar.ActionText == null ? "" : $" [action: {bar.ActionText}]"));
            if (Host.PermissionRequest is (_, string[] perms, _))
                sb.AppendLine("== permission request: " + string.Join(", ", perms.Select(p => p.Substring(p.LastIndexOf('.') + 1))) + " [allow] [deny]");
            return sb.ToString().TrimEnd();
        });

        static void Render(StringBuilder sb, View root)
        {
            foreach (var (v, depth) in Visible(root, 0))
            {
                if (v.IdName == null && !(v is TextView t && t.Text != "")) continue;
                string indent = new string(' ', 2 * depth);
                sb.AppendLine(indent + Describe(v));
                if (v is DrawerLayout d && d.IsOpen)
                    foreach (NavigationView nav in d.Children.OfType<NavigationView>())
                        foreach (MenuItem item in nav.Items)
                            sb.AppendLine($"{indent}  [menu] {item.IdName} \"{item.Title}\"" + (item.Checked ? " [checked]" : ""));
                if (v is ListView || v is RecyclerView)
                {
                    var rows = ((ViewGroup)v).Children;
                    for (int i = 0; i < rows.Count; i++)
                        sb.AppendLine($"{indent}  [{i}] " + string.Join(" ", Visible(rows[i], 0).Select(x => x.view)
                            .Where(x => x.IdName != null || (x is TextView r && r.Text != "")).Select(Short)));
                }
            }
        }

        /// <summary>"id Kind "text"" with the view's state marks.</summary>
        static string Describe(View v)
        {
            string text = v is TextView t && t.Text != "" ? $" \"{t.Text}\"" : "";
            return (v.IdName == null ? "" : v.IdName + " ") + v.GetType().Name + text + Marks(v);
        }

        static string Short(View v) => (v is TextView t && t.Text != "" ? $"\"{t.Text}\"" : v.IdName) + Marks(v);

        static string Marks(View v)
        {
            string marks = "";
            if (v is CompoundButton c && c.Checked) marks += " [checked]";
            if (v.HasBackground) marks += " [bg]";
            if (v is Spinner s)
                marks += " [" + (s.SelectedItemPosition < 0 ? "" : Visible(s.Children[s.SelectedItemPosition], 0)
                    .Select(x => x.view).OfType<TextView>().FirstOrDefault()?.Text) + "]";
            if (v is SeekBar b) marks += $" [{b.Progress}/{b.Max}]";
            if (v is TabLayout tabs && tabs.Pager?.Adapter is PagerAdapter pa)
                for (int i = 0; i < pa.Count; i++)
                {
                    string title = pa.GetPageTitleFormatted(i)?.ToString();
                    marks += i == tabs.Pager.CurrentItem ? $" [{title}]" : " " + title;
                }
            return marks;
        }
    }

    static class Program
    {
        static void Main()
        {
            using var device = new Device(Console.WriteLine);
            Console.WriteLine(device.Start());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                line = line.Trim();
                if (line == "") continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                Console.WriteLine(device.Run(line));
            }
        }
    }
}
