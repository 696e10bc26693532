using System;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Drives a modal dialog as a person would: a timer started before the dialog opens hands
    /// the dialog to an action that fills it in and presses one of its buttons.
    /// </summary>
    internal static class Dialogs
    {
        public static void WhenOpen(Action<Form> action)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal)
                    {
                        timer.Stop();
                        action(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// The control of exactly the given type and text inside parent, or null.
        /// </summary>
        public static Control Find(Control parent, Type type, string text)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.GetType() == type && child.Text == text)
                {
                    return child;
                }
                Control found = Find(child, type, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void Press(Form dialog, string button)
        {
            ((Button)Find(dialog, typeof(Button), button)).PerformClick();
        }

        /// <summary>
        /// Types the given text into the empty 'File name' box and presses the given button.
        /// </summary>
        public static void TypeAndPress(Form dialog, string fileName, string button)
        {
            Find(dialog, typeof(ComboBox), "").Text = fileName;
            Press(dialog, button);
        }
    }
}
