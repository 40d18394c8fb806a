// The engine host's part: starts the game through GameStart, runs frames and turns typed commands
// into what the engine would deliver (a button press, a physics contact, a key, time passing),
// and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace TableTennisHost
{
    public class Host
    {
        public const float FrameSeconds = 1f / 60f;
        readonly TextWriter output;

        public Host(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>A new run of the game: the scene's roots are made and the first frame runs.</summary>
        public void Start()
        {
            Engine.Reset();
            GameStart.Start();
            Engine.Frame(FrameSeconds);
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            switch (words[0])
            {
                case "run":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                    Engine.Frame(FrameSeconds);
                    break;
                case "show":
                    Find(words[1]).gameObject.SetActive(true);
                    Engine.Frame(FrameSeconds);
                    break;
                case "contact":
                    Contact(Find(words[1]), words[2], words[3]);
                    Engine.Frame(FrameSeconds);
                    break;
                case "drag":
                    Drag(words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray());
                    break;
                case "key":
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Engine.Frame(FrameSeconds);
                    break;
                case "screen":
                    Screen();
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        /// <summary>COMPONENT or COMPONENT#N: the N-th (from 0) live instance of that type, shown or not.</summary>
        public static Component Find(string spec)
        {
            string[] parts = spec.Split('#');
            int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            Component[] found = Engine.AllObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == parts[0]).ToArray();
            if (index >= found.Length) throw new ArgumentException("no live " + spec);
            return found[index];
        }

        /// <summary>Calls the method (public or not) as a button or an animation event would; none that takes a billing product.</summary>
        public static object Call(Component target, string method, string[] args)
        {
            MethodInfo m = Messages.Find(target.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == args.Length);
            if (m == null) throw new ArgumentException(target.GetType().Name + " has no " + method + " taking " + args.Length);
            ParameterInfo[] ps = m.GetParameters();
            // a billing product's answer comes from the store, never from a button
            if (ps.Any(p => p.ParameterType == typeof(InAppPurchaseManager.InAppProducts)))
                throw new ArgumentException(target.GetType().Name + "." + method + " takes a billing product: only the store answers it");
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type t = ps[i].ParameterType;
                values[i] = t.IsEnum ? Enum.Parse(t, args[i]) : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
            }
            try { return m.Invoke(target, values); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>A one-finger drag from (x1, y1) to (x2, y2) in screen points over the given seconds (default 0.2), a step a frame, to every live recognizer.</summary>
        static void Drag(float[] a)
        {
            DragRecognizer[] recognizers = Engine.AllObjects().SelectMany(g => g.GetComponents<DragRecognizer>()).Where(r => r.isActiveAndEnabled).ToArray();
            Action<ContinuousGesturePhase, Vector2> deliver = (phase, position) => { foreach (DragRecognizer r in recognizers) r.Deliver(phase, position); };
            Vector2 from = new Vector2(a[0], a[1]), to = new Vector2(a[2], a[3]);
            int frames = Math.Max(1, (int)Math.Round((a.Length > 4 ? a[4] : 0.2f) / FrameSeconds));
            deliver(ContinuousGesturePhase.Started, from);
            Engine.Frame(FrameSeconds);
            for (int i = 1; i < frames; i++)
            {
                deliver(ContinuousGesturePhase.Updated, Vector2.Lerp(from, to, (float)i / frames));
                Engine.Frame(FrameSeconds);
            }
            deliver(ContinuousGesturePhase.Ended, to);
            Engine.Frame(FrameSeconds);
        }

        /// <summary>OnCollisionEnter / OnTriggerEnter / OnTriggerStay from the collider of an object tagged TAG (TAG#N: the N-th), the moving body (the one with a Rigidbody) brought to the other.</summary>
        public static void Contact(Component target, string message, string tag)
        {
            string[] parts = tag.Split('#');
            GameObject other = Engine.AllObjects().Where(g => g.tag == parts[0] && g.activeInHierarchy && g.GetComponent<Collider>() != null)
                .Skip(parts.Length > 1 ? int.Parse(parts[1]) : 0).FirstOrDefault();
            Collider collider = other != null ? other.GetComponent<Collider>() : MakeCollider(parts[0]);
            // the moving body is where it touched: the ball at the table, at the racket, at the board
            if (target.GetComponent<Rigidbody>() != null) target.transform.position = collider.transform.position;
            else if (collider.GetComponent<Rigidbody>() != null) collider.transform.position = target.transform.position;
            object value = message.StartsWith("OnCollision") ? (object)new Collision { collider = collider, contacts = new[] { new ContactPoint { point = target.transform.position, otherCollider = collider } } } : collider;
            target.gameObject.SendMessage(message, value);
        }

        static Collider MakeCollider(string tag)
        {
            GameObject go = new GameObject(tag);
            go.tag = tag;
            UnityEngine.Object.Destroy(go);
            return go.AddComponent<BoxCollider>();
        }

        /// <summary>Every shown object that shows something: texts, fills, slider values, open views.</summary>
        public void Screen()
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.GetComponents<Component>())
                {
                    string shown = Shows(c);
                    if (shown != null) output.WriteLine(PathOf(go) + ": " + shown);
                }
            }
        }

        static string Shows(Component c)
        {
            if (c is Behaviour && !((Behaviour)c).enabled) return null;
            if (c is Text) return ((Text)c).text.Length > 0 ? "\"" + ((Text)c).text.Replace("\n", "\\n") + "\"" : null;
            if (c is Image && ((Image)c).type == Image.Type.Filled) return "fill " + ((Image)c).fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            if (c is Slider) return "value " + ((Slider)c).value.ToString("0.##", CultureInfo.InvariantCulture);
            string name = c.GetType().Name;
            if (c is MonoBehaviour && (name.EndsWith("View") || name.EndsWith("Screen") || name.EndsWith("PopUp") || name.EndsWith("Panel"))) return "[" + name + "]";
            return null;
        }

        public static string PathOf(GameObject go)
        {
            List<string> names = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }
    }

    public static class Program
    {
        public static int Main()
        {
            Host host = new Host(Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try { host.Execute(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            Engine.Quit();
            return 0;
        }
    }
}
