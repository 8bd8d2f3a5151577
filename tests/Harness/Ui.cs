using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Harness
{
    /// <summary>
    /// Drives Windows Forms under Xvfb: one UI thread with a message loop; handlers run on it as a
    /// user's clicks would, and the harness answers the modal boxes and dialogs they open, through
    /// the X server (xdotool), as a user does.
    /// </summary>
    public static class Ui
    {
        static readonly Control marshal = StartUiThread();

        // The thread uses locals only: a static field would wait for this class's initializer.
        static Control StartUiThread()
        {
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                IntPtr handle = control.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static T Get<T>(Func<T> f)
        {
            return (T)marshal.Invoke(f);
        }

        public static void Do(Action a)
        {
            marshal.Invoke(a);
        }

        /// <summary>Calls a form's own event handler, such as "mLoad_Click", as a click does.</summary>
        public static void Click(object target, string handler)
        {
            MethodInfo m = target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                m.Invoke(target, new object[] { target, EventArgs.Empty });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Runs an action on the UI thread and answers every modal window it opens until it
        /// returns: a message box is read and closed with Return; any other dialog takes the next
        /// answer: a string is typed into it (a file dialog; a folder dialog's tree is opened at
        /// it) followed by Return, an Action is run on the dialog form (on the UI thread, as a
        /// user's clicks). A Predicate of the messages so far waits until it holds, as a user
        /// waits for a write to end. Returns the message texts.
        /// </summary>
        public static List<string> Run(Action action, params object[] answers)
        {
            var messages = new List<string>();
            var pending = new Queue<object>(answers);
            IAsyncResult run = marshal.BeginInvoke(action);
            var busy = new Dictionary<Form, IAsyncResult>();
            Form typedInto = null;
            var clock = Stopwatch.StartNew();
            while (!run.IsCompleted || (pending.Count > 0 && pending.Peek() is Predicate<List<string>>))
            {
                if (clock.Elapsed.TotalSeconds > 60)
                {
                    Do(() => { Form open = TopModal(); if (open != null) open.Close(); });
                    throw new TimeoutException("UI action still running, " + pending.Count + " answers left; messages: " + string.Join(" | ", messages));
                }
                Thread.Sleep(100);
                var wait = pending.Count > 0 ? pending.Peek() as Predicate<List<string>> : null;
                if (wait != null && wait(messages))
                    pending.Dequeue();
                Form top = Get(() => TopModal());
                if (top == null)
                    continue;
                if (top.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(Get(() => (string)top.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(top)));
                    Press(top, "key", "Return");
                    WaitGone(top);
                    continue;
                }
                IAsyncResult running;
                if (wait != null || pending.Count == 0 || top == typedInto || (busy.TryGetValue(top, out running) && !running.IsCompleted))
                    continue;
                object answer = pending.Dequeue();
                var act = answer as Action<Form>;
                typedInto = act == null ? top : null;
                if (act != null)
                    busy[top] = marshal.BeginInvoke((Action)(() => act(top)));
                else
                {
                    var tree = Get(() => Find(top, "FolderBrowserTreeView")) as TreeView;
                    if (tree != null)
                        Do(() => OpenFolder(tree, (string)answer));
                    else
                        Press(top, "type", "--delay", "10", (string)answer);
                    Press(top, "key", "Return");
                }
            }
            marshal.EndInvoke(run);
            return messages;
        }

        static Form TopModal()
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
                if (f.Visible && f.Modal)
                    top = f;
            return top;
        }

        static Control Find(Control parent, string typeName)
        {
            foreach (Control c in parent.Controls)
                if (c.GetType().Name == typeName)
                    return c;
            return null;
        }

        /// <summary>
        /// Opens the folder browser's tree down to a folder under the home folder ("Personal"),
        /// one node at a time, as a user clicks through it, and selects it.
        /// </summary>
        static void OpenFolder(TreeView tree, string path)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd('/');
            if (!path.StartsWith(home + "/"))
                throw new ArgumentException("the folder browser reaches folders under " + home + " only: " + path);
            TreeNode node = tree.Nodes[0];
            foreach (string name in ("Personal/" + path.Substring(home.Length + 1)).Split('/'))
            {
                node.Expand();
                TreeNode next = null;
                foreach (TreeNode child in node.Nodes)
                    if (child.Text == name)
                        next = child;
                node = next ?? throw new ArgumentException("no folder " + name + " under " + node.Text);
            }
            tree.SelectedNode = node;
        }

        static void WaitGone(Form f)
        {
            for (int i = 0; i < 100 && Get(() => f.Visible); i++)
                Thread.Sleep(50);
        }

        /// <summary>Focuses a control, then types the text into its window through the X server.</summary>
        public static void Type(Control field, string text)
        {
            Form f = Get(() => { field.Focus(); return field.FindForm(); });
            Press(f, "type", "--delay", "20", text);
        }

        /// <summary>Focuses the form's window and sends it keys through the X server.</summary>
        static void Press(Form f, params string[] keys)
        {
            string window = Get(() => f.Handle).ToInt64().ToString();
            var args = new List<string> { "windowfocus", "--sync", window };
            args.AddRange(keys);
            var p = Process.Start(new ProcessStartInfo("xdotool", string.Join(" ", args.ConvertAll(Quote))) { UseShellExecute = false });
            p.WaitForExit();
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
