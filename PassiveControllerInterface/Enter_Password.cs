/*
 * A Windows Forms form that adds nothing to the base Form.
 */
using System.Windows.Forms;

namespace PassiveControllerInterface
{
    public class Enter_Password : Form
    {
    }
}
