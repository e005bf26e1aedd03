using System.Windows.Forms;

namespace TELRERIX.Forms;

public class FormRequestAccount : Form
{
}
