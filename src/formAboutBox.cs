/*
 * Sets the dialog's caption, product label and version label from the executing assembly's title
 * attribute and version, after InitializeComponent has created those labels.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace MxhtspTray
{
    public partial class formAboutBox : Form
    {
        public formAboutBox()
        {
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
            this.Text = String.Format("About {0}", title);
            this.labelProductName.Text = title;
            this.labelVersion.Text = String.Format("Version {0}", assembly.GetName().Version);
        }
    }
}
