using System.Windows.Forms;

namespace TELRERIX.Forms;

public class FormManufacturers : Form
{
}
