using System.Windows.Forms;

using System.Management;
using Ini;
using MxhtspTray.Properties;


namespace MxhtspTray
{
    public partial class formGUITray : Form
    {

    }
}
