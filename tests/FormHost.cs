using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using UnitStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AC6000.Tests
{
    /// <summary>
    /// Runs a test against the program's main window, created and shown on a thread of its own,
    /// with the unit stand-in as its peer on 127.0.0.1.
    /// </summary>
    static class FormHost
    {
        public static void Run(Action<AC6000_Reflash> test)
        {
            ExceptionDispatchInfo error = null;
            Thread thread = new Thread(() =>
            {
                // Mono posts a BackgroundWorker's completion through one hidden control, made by
                // the first thread that made any control; this window's thread takes it over.
                FieldInfo invoke = Field(typeof(WindowsFormsSynchronizationContext), "invoke_control");
                if (invoke != null)
                {
                    Control control = new Control();
                    control.CreateControl();
                    invoke.SetValue(null, control);
                }
                AC6000_Reflash form = new AC6000_Reflash();
                try
                {
                    form.Show();
                    Application.DoEvents();
                    test(form);
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                error.Throw();
        }

        public static void WithUnit(Unit unit, Action test)
        {
            unit.Start();
            try
            {
                test();
            }
            finally
            {
                unit.Stop();
            }
        }

        public static T Find<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static string Text(this Form form, string name)
        {
            return form.Find<Control>(name).Text;
        }

        /// <summary>
        /// Does the action and answers each message box it shows by pressing its button, as a user
        /// would; returns the boxes' captions.
        /// </summary>
        public static List<string> AnswerDialogs(Action action)
        {
            List<string> captions = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    captions.Add(dialog.Text);
                    dialog.Controls.OfType<Button>().First().PerformClick();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return captions;
        }

        /// <summary>
        /// Does the work on another thread, as reflash() does on the form's worker, while the
        /// window goes on taking the console's writes.
        /// </summary>
        public static T OnWorker<T>(Func<T> work)
        {
            Task<T> task = Task.Run(work);
            while (!task.IsCompleted)
                Application.DoEvents();
            return task.Result;
        }

        /// <summary>Lets the window run until the condition holds, for at most the given seconds.</summary>
        public static void RunUntil(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>A private field of the object, or a private static one of the type.</summary>
        public static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target.GetType(), name).GetValue(target);
        }

        /// <summary>Types a password and presses Go, in a folder that holds the given files.</summary>
        public static void Go(AC6000_Reflash form, Dictionary<string, byte[]> files)
        {
            string folder = Path.Combine(Path.GetTempPath(), "ac6000-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (KeyValuePair<string, byte[]> file in files)
                File.WriteAllBytes(Path.Combine(folder, file.Key), file.Value);
            Environment.CurrentDirectory = folder;
            form.Find<MaskedTextBox>("maskedPassword").Text = "admin";
            form.Find<Button>("btn_Go").PerformClick();
        }

        /// <summary>
        /// Puts one firmware file beside the program, where the Reflash button opens it, presses Go
        /// against the unit and ticks that part alone, then runs the test.
        /// </summary>
        public static void WithOnePartTicked(Unit unit, string name, string hex, string part, Action<AC6000_Reflash> test)
        {
            string file = Path.Combine(Application.StartupPath, name);
            File.WriteAllText(file, hex);
            try
            {
                WithUnit(unit, () => Run(form =>
                {
                    Go(form, Firmware.Files());
                    form.Find<Button>("btnClear").PerformClick();
                    form.Find<CheckBox>("chk_" + part).Checked = true;
                    test(form);
                }));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
