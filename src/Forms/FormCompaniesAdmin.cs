using System.Windows.Forms;

namespace TELRERIX.Forms;

public class FormCompaniesAdmin : Form
{
}
