using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AC6000.Tests
{
    /// <summary>
    /// Runs a test against the program's main window, created and shown on a thread of its own.
    /// </summary>
    static class FormHost
    {
        public static void Run(Action<AC6000_Reflash> test)
        {
            ExceptionDispatchInfo error = null;
            Thread thread = new Thread(() =>
            {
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

        public static T Find<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
