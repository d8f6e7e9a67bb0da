/*
 * A plain Button subtype that the dialogs create; it adds no behaviour.
 */
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    public class Boton : Button
    {
    }
}
