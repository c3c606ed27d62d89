// The typed commands of the start: what a finger, a button and the clock would do; it holds no game rule.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ELNOVO.Global;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Drives the running game from typed lines. Each command stands in for a tap, key, touch or
    /// wait and steps the engine through EngineLoop; afterwards the console prints how the screen's
    /// snapshot differs from the one before.
    /// </summary>
    public class Console_
    {
        /// <summary>
        /// Where every report line goes; Program passes standard output.
        /// </summary>
        readonly TextWriter output;
        /// <summary>
        /// The snapshot taken after the previous command, replaced by Echo and Show. Echo prints
        /// only keys whose values differ from it, and since it starts empty the first Echo prints
        /// every key.
        /// </summary>
        Dictionary<string, string> last = new Dictionary<string, string>();
        public Console_(TextWriter output) { this.output = output; }

        /// <summary>
        /// Parses with the invariant culture, so "0.5" reads the same under any machine locale. A
        /// malformed number throws FormatException, which Run catches and prints as an error.
        /// </summary>
        static float num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Runs one typed line; false when the start should end.</summary>
        public bool Run(string line)
        {
            // Splits on spaces and drops empty entries, so "wait   2" gives ["wait","2"]. A
            // missing argument throws IndexOutOfRangeException inside the try below and is printed
            // as an error.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            try
            {
                // Most commands let half a second of game time pass so animations and scene
                // changes settle before the echo. Show and unknown commands return before Echo, so
                // they print no diff.
                switch (w[0])
                {
                    case "quit": return false;
                    case "wait": EngineLoop.Run(num(w[1])); break;
                    case "show": Show(); return true;
                    case "call": Call(w[1], w[2], w.Skip(3).ToArray()); EngineLoop.Run(0.5f); break;
                    // Other words are looked up in KeyCode ignoring case, so "space" and "Space"
                    // both work.
                    case "key": Input.PressKey(w[1] == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); EngineLoop.Run(0.5f); break;
                    case "touch": Touch.Hold(new Vector2(num(w[1]), num(w[2])), num(w[3])); EngineLoop.Run(0.5f); break;
                    // A click is a drag of zero length: Drag still steps two pressed frames at the
                    // point before releasing.
                    case "click": Drag(num(w[1]), num(w[2]), num(w[1]), num(w[2])); break;
                    case "drag": Drag(num(w[1]), num(w[2]), num(w[3]), num(w[4])); break;
                    case "hit": if (!Hit(w[1], w[2], w.Length > 3 ? w[3] : "enter")) output.WriteLine(w[1] + " and " + w[2] + " did not touch"); EngineLoop.Run(0.5f); break;
                    default: output.WriteLine("unknown command: " + w[0]); return true;
                }
            }
            catch (Exception e) { output.WriteLine("error: " + (e.InnerException ?? e).Message); }
            // Reached after a command and also after an error, so a command that threw part-way
            // still reports what it changed.
            Echo();
            return true;
        }

        /// <summary>What a UI button does: calls the public method on a component of the active object of that name.</summary>
        public static object Call(string objectName, string method, params string[] args)
        {
            // GameObject.Find sees only active objects, so a method on a hidden object cannot be
            // called.
            var go = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // A method matches when the typed arguments cover all its required parameters and
                // don't exceed its total count. The first match wins, with components searched in
                // order and overloads in reflection's order.
                var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length);
                if (m == null) continue;
                var ps = m.GetParameters();
                // Missing trailing arguments take the parameter's declared default. For example, a
                // method (int a, bool b = false) called with ["3"] gets (3, false).
                var values = ps.Select((p, i) => i < args.Length ? convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                // Exceptions thrown inside the method arrive wrapped in TargetInvocationException,
                // which is why Run prints the inner exception's message.
                return m.Invoke(c, values);
            }
            throw new ArgumentException(objectName + " has no public method " + method);
        }

        /// <summary>What physics would report: the other object's collider entering (or staying in, leaving) the object's trigger;
        /// nothing (false) when either body is not simulated or either collider is disabled.</summary>
        public static bool Hit(string objectName, string otherName, string phase = "enter")
        {
            var go = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
            var other = GameObject.Find(otherName) ?? throw new ArgumentException("no active object " + otherName);
            // Mirrors physics, which sends no trigger message for a body that is not simulated or
            // a collider that is disabled.
            if (!inPhysics(go) || !inPhysics(other)) return false;
            // The phase word is capitalised into the message name: "enter" gives OnTriggerEnter2D,
            // "stay" OnTriggerStay2D and "exit" OnTriggerExit2D. The argument is the other
            // object's Collider2D, which is null if it has none.
            go.SendMessage("OnTrigger" + char.ToUpper(phase[0]) + phase.Substring(1) + "2D", other.GetComponent<Collider2D>());
            return true;
        }

        static bool inPhysics(GameObject go)
        {
            var body = go.GetComponent<Rigidbody2D>();
            var collider = go.GetComponent<Collider2D>();
            // A missing body or a missing collider does not rule the object out; only a present
            // but inactive one does.
            return (body == null || body.simulated) && (collider == null || collider.enabled);
        }

        /// <summary>The mouse pressed at one screen point, moved to the other a frame each 10 pixels, released there.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            Vector3 a = new Vector3(x1, y1), b = new Vector3(x2, y2);
            // Takes one pressed frame per 10 pixels, with at least one segment. From (0,0) to
            // (25,0) the length 25 gives ceil(2.5) = 3 segments, so four frames at x = 0, 8.33,
            // 16.67 and 25.
            int n = Mathf.Max(1, Mathf.CeilToInt((b - a).magnitude / 10));
            for (int i = 0; i <= n; i++) { Input.SetMouse(Vector3.Lerp(a, b, (float)i / n), true); EngineLoop.Step(); }
            // The release comes at the end point after the last pressed frame, and the half second
            // after it gives click handlers time to run.
            Input.SetMouse(b, false);
            EngineLoop.Run(0.5f);
        }

        static object convert(string s, Type t)
        {
            // Enums parse by name ignoring case and strings pass unchanged. Anything else goes
            // through Convert with the invariant culture, so "1.5" becomes a float and "true" a
            // bool.
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(string)) return s;
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>The screen as it stands: open popup, balances, the active objects with their texts.</summary>
        public static Dictionary<string, string> Snapshot()
        {
            var d = new Dictionary<string, string>();
            // Every faux screen shares the lobby's Unity scene name, so while that scene is active
            // this entry reports SceneHandler's current faux screen instead.
            d["scene"] = SceneHandler.Inst != null && SceneManagementName() == Scenes.Name(DEFINE.SCENE.NEW_LOBBY) ? SceneHandler.Inst.CurrentScene.ToString() : SceneManagementName();
            d["popup"] = GLOBAL.bPopupShow && Common.Popup.PopupMgr.Inst != null ? Common.Popup.PopupMgr.Inst.curIdx.ToString() : "none";
            d["coins"] = GLOBAL.lCoin.ToString();
            d["stars"] = GLOBAL.iNewStar.ToString();
            d["cash"] = GLOBAL.lCash.ToString();
            // what the phone shows outside the game: links opened, interstitials, the store's answers, the scheduled notification, shares, analytics reports
            var outside = new Dictionary<string, string> {
                ["links opened"] = string.Join(" ", Application.OpenedURLs),
                ["interstitials shown"] = GoogleMobileAds.Api.InterstitialAd.ShownCount > 0 ? GoogleMobileAds.Api.InterstitialAd.ShownCount.ToString() : "",
                ["store"] = string.Join(", ", StoreStandIn.Requests.Select(r => r.ProductId + (r.Paid ? " paid" : " unpaid"))),
                ["notifications"] = string.Join(" | ", NPBinding.NotificationService.Scheduled.Select(n => n.FireDate.ToString("yyyy-MM-dd HH:mm") + " " + n.AlertBody)),
                ["shared"] = NativeShare.Shared.Count > 0 ? NativeShare.Shared.Count + ", last " + NativeShare.Shared.Last() : "",
                ["analytics"] = string.Join("; ", new[] {
                    recorded("Unity Analytics", UnityEngine.Analytics.Analytics.Events.Select(e => e.Name + " " + string.Join(",", e.Data.Select(p => p.Key + "=" + p.Value)))),
                    recorded("AppsFlyer", AppsFlyer.Calls),
                    recorded("CMPlay", CMPlaySDKUtils.Instance.Reports.Select(r => r.LogName + " " + r.Param)) }.Where(x => x != "")) };
            // Entries with empty values are left out. Echo therefore prints such an entry when it
            // first appears and "(gone)" when it empties again.
            foreach (var kv in outside) if (kv.Value != "") d[kv.Key] = kv.Value;
            // Each enabled, non-empty Text is keyed by its hierarchy path. Two texts with the same
            // path share one key, and the later one found overwrites the earlier.
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) d["text " + Path_(t.transform)] = t.text;
            return d;
        }

        // a stand-in's count and last report, or nothing when it has none
        static string recorded(string name, IEnumerable<string> reports) { var r = reports.ToList(); return r.Count > 0 ? name + " " + r.Count + ", last " + r.Last() : ""; }

        static string SceneManagementName() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name ?? "none"; }

        /// <summary>
        /// Recurses up through the parents so the path reads from the root down, e.g.
        /// "Canvas/Panel/Title".
        /// </summary>
        public static string Path_(Transform t) { return t.parent == null ? t.name : Path_(t.parent) + "/" + t.name; }

        /// <summary>Prints what changed since the last command.</summary>
        public void Echo()
        {
            var now = Snapshot();
            // New or changed keys print as "key: value"; keys missing from the new snapshot print
            // as "key: (gone)".
            foreach (var kv in now) if (!last.TryGetValue(kv.Key, out var v) || v != kv.Value) output.WriteLine(kv.Key + ": " + kv.Value);
            foreach (var k in last.Keys.Where(k => !now.ContainsKey(k))) output.WriteLine(k + ": (gone)");
            last = now;
        }

        void Show()
        {
            var now = Snapshot();
            // Text entries are left out here because the tree below prints each text beside its
            // object.
            foreach (var kv in now.Where(k => !k.Key.StartsWith("text "))) output.WriteLine(kv.Key + ": " + kv.Value);
            foreach (var root in EngineLoop.Roots()) if (root.activeSelf) list(root.transform, 0);
            // Storing this snapshot makes the next command's echo print only what changed after
            // the show.
            last = now;
        }

        /// <summary>
        /// Indents two spaces per level of depth. Inactive children, and everything under them, are
        /// skipped.
        /// </summary>
        void list(Transform t, int depth)
        {
            var text = t.GetComponent<Text>();
            output.WriteLine(new string(' ', depth * 2) + t.name + (text != null && text.text != "" ? " \"" + text.text + "\"" : "") + at(t));
            foreach (Transform c in t) if (c.gameObject.activeSelf) list(c, depth + 1);
        }

        // where a body is, its scale where it is not 1, and its velocity where it moves (a push)
        static string at(Transform t)
        {
            var body = t.GetComponent<Rigidbody2D>();
            if (body == null) return "";
            Vector3 p = t.position, s = t.localScale;
            // Scale is compared on all three axes, and a uniform x and y print once. For example,
            // position (1.234,-2) with scale (2,2,1) gives " at 1.23,-2 scale 2".
            return " at " + n(p.x) + "," + n(p.y) + (s == Vector3.one ? "" : " scale " + (s.x == s.y ? n(s.x) : n(s.x) + "," + n(s.y)))
                + (body.velocity == Vector2.zero ? "" : " velocity " + n(body.velocity.x) + "," + n(body.velocity.y));
        }

        /// <summary>
        /// Prints at most two decimals and drops trailing zeros: 2f gives "2", 1.5f gives "1.5" and
        /// 1.234f gives "1.23".
        /// </summary>
        static string n(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
    }
}
