using System.Windows.Forms;

namespace TELRERIX.Forms;

public class FormReleasedParts : Form
{
}
