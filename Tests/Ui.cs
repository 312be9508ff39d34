using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives a program's form through its own private fields and handlers, as its designer wires them.
    /// </summary>
    public static class Ui
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Show<T>() where T : Form, new()
        {
            var form = new T();
            form.Show();
            return form;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Private).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, Private).Invoke(owner, args);
        }

        /// <summary>
        /// A new folder with a lower-case path, since the programs lower-case the paths they open,
        /// holding the test data.
        /// </summary>
        public static string DataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lib3d-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));

            return folder;
        }
    }
}
