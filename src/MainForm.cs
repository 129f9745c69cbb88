using System.Windows.Forms;

namespace I0R700Link
{
    public partial class MainForm : Form
    {
    }
}
