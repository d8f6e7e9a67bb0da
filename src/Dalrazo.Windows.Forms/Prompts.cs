using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Keeps each control's prompt key under the screen's format. The controls keep the texts the
    /// designer gave them.
    /// </summary>
    public class Prompts : Component
    {
        private readonly Dictionary<Control, string> elementos = new Dictionary<Control, string>();

        public string Formato { get; set; }

        public void SetItem(Control control, string clave)
        {
            this.elementos[control] = clave;
        }
    }
}
