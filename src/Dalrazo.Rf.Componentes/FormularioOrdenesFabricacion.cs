/*
 * Shows production orders in a modal list and hands back the chosen one through a ref parameter.
 * The constructor adds one line per order, "tipo/numero descripción", in the array's order, so a
 * list index is also an index into the array. Abrir relies on this to map the selection back to an
 * order. The Aceptar and Cancelar buttons come from CuadroMensaje.AgregarBoton and close the
 * dialog with OK or Cancel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Datos.Entidades;
using Dalrazo.Windows.Forms;

namespace Dalrazo.Rf.Componentes
{
    /// <summary>
    /// Lets the user choose one of several production orders.
    /// </summary>
    public class FormularioOrdenesFabricacion : Form
    {
        private ListBox listaOrdenes;
        private OF[] ordenes;

        private FormularioOrdenesFabricacion(OF[] ordenes, OF orden)
        {
            this.ordenes = ordenes;
            this.Text = "Órdenes de fabricación";
            this.ClientSize = new Size(220, 180);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;

            this.listaOrdenes = new ListBox();
            this.listaOrdenes.Dock = DockStyle.Fill;
            this.listaOrdenes.Items.AddRange(ordenes.Select(o => String.Format("{0}/{1} {2}", o.Tipo, o.Numero, o.Articulo.Descripcion)).ToArray());
            // Array.IndexOf uses OF.Equals, so an order with the same type and number is
            // preselected even when it is a different object. When nothing matches, or orden is
            // null, the index is -1 and no row is selected.
            this.listaOrdenes.SelectedIndex = Array.IndexOf(ordenes, orden);

            FlowLayoutPanel panelBotones = new FlowLayoutPanel();
            panelBotones.Dock = DockStyle.Bottom;
            panelBotones.Height = 31;
            this.AcceptButton = CuadroMensaje.AgregarBoton(panelBotones, "Aceptar", DialogResult.OK);
            this.CancelButton = CuadroMensaje.AgregarBoton(panelBotones, "Cancelar", DialogResult.Cancel);

            // The list is added before the button panel, and WinForms docks the last-added control
            // first, so the panel takes the bottom strip and the list fills the rest.
            this.Controls.Add(this.listaOrdenes);
            this.Controls.Add(panelBotones);
        }

        /// <summary>
        /// Accepting with an order selected gives OK and that order in orden; otherwise orden stays.
        /// </summary>
        public static DialogResult Abrir(OF[] ordenes, ref OF orden)
        {
            using (FormularioOrdenesFabricacion formulario = new FormularioOrdenesFabricacion(ordenes, orden))
            {
                DialogResult resultado = formulario.ShowDialog();
                // Accepting with no row selected is reported as Cancel, so orden is assigned only
                // when an order was actually chosen.
                if (resultado != DialogResult.OK || formulario.listaOrdenes.SelectedIndex < 0)
                    return DialogResult.Cancel;
                orden = ordenes[formulario.listaOrdenes.SelectedIndex];
                return resultado;
            }
        }
    }
}
