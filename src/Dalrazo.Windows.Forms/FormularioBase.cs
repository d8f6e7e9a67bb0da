using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Base of the program's 240x320 screens: a header frame, marco1, over all but the strip at the
    /// bottom where the screen puts its buttons.
    /// </summary>
    public class FormularioBase : Form
    {
        protected Marco marco1;

        public FormularioBase()
        {
            this.ClientSize = new Size(240, 320);
            this.marco1 = new Marco();
            this.marco1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.marco1.Location = new Point(0, 0);
            this.marco1.Name = "marco1";
            this.marco1.Size = new Size(240, 287);
            this.Controls.Add(this.marco1);
        }

        public FormularioBase(string nombre, Image icono)
            : this()
        {
            this.Text = nombre;
            this.marco1.Text = nombre;
            this.marco1.Icono = icono;
        }
    }
}
