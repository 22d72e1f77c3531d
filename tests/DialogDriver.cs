using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VisualisationGenerator.Tests
{
    /// <summary>
    /// Answers the modal dialogs that open on the test's own thread: a WinForms timer finds each
    /// newly shown form and posts the handler for it, so a handler may open a further dialog.
    /// </summary>
    internal sealed class DialogDriver : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> seen = new HashSet<Form>();

        public DialogDriver(Action<Form> onShown)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Forms of other threads, like the building dialog, close by themselves.
                    if (form.Visible && !form.InvokeRequired && seen.Add(form))
                    {
                        form.BeginInvoke(new Action(() => onShown(form)));
                    }
                }
            };
            timer.Start();
        }

        public static T Control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static string MessageBoxText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
