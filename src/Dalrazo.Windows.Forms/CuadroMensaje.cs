/*
 * Builds the program's small modal dialogs: centred text above a bottom panel of buttons, each of
 * which closes the dialog with its own DialogResult. BotonCuadroMensaje chooses between one
 * Aceptar button (OK) and a Sí/No pair (Yes/No). Abrir builds, shows and disposes the box, and
 * returns the result of the button that was pressed. AgregarBoton is also used by other dialogs,
 * so their buttons are made and close the same way.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    public enum BotonCuadroMensaje
    {
        Aceptar,
        SiNo
    }

    /// <summary>
    /// The program's modal message box.
    /// </summary>
    public class CuadroMensaje : Form
    {
        private CuadroMensaje(string texto, BotonCuadroMensaje botones)
        {
            this.Text = "Mensaje";
            this.ClientSize = new Size(220, 110);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel panelBotones = new FlowLayoutPanel();
            panelBotones.Dock = DockStyle.Bottom;
            panelBotones.Height = 31;
            // Any value other than SiNo gets the single Aceptar button, including a value outside
            // the enum.
            if (botones == BotonCuadroMensaje.SiNo)
            {
                AgregarBoton(panelBotones, "Sí", DialogResult.Yes);
                AgregarBoton(panelBotones, "No", DialogResult.No);
            }
            else
                AgregarBoton(panelBotones, "Aceptar", DialogResult.OK);
            Label etiquetaTexto = new Label();
            etiquetaTexto.Dock = DockStyle.Fill;
            etiquetaTexto.Text = texto;
            etiquetaTexto.TextAlign = ContentAlignment.MiddleCenter;
            // The label is added before the panel, and the last-added control is docked first, so
            // the panel claims the bottom 31 pixels and the label fills the space above.
            this.Controls.Add(etiquetaTexto);
            this.Controls.Add(panelBotones);
        }

        /// <summary>
        /// A button of the program's dialogs, added to their bottom panel, that closes them with resultado.
        /// </summary>
        internal static Boton AgregarBoton(FlowLayoutPanel panelBotones, string texto, DialogResult resultado)
        {
            Boton boton = new Boton();
            boton.Text = texto;
            // With DialogResult set, a click closes a modal form with that result, so no Click
            // handler is needed.
            boton.DialogResult = resultado;
            panelBotones.Controls.Add(boton);
            return boton;
        }

        public static DialogResult Abrir(IWin32Window owner, string texto)
        {
            return Abrir(owner, texto, BotonCuadroMensaje.Aceptar);
        }

        public static DialogResult Abrir(IWin32Window owner, string texto, BotonCuadroMensaje botones)
        {
            // ShowDialog blocks until a button closes the box. The using then disposes it, because
            // a form shown modally is not disposed when it closes.
            using (CuadroMensaje cuadro = new CuadroMensaje(texto, botones))
                return cuadro.ShowDialog(owner);
        }
    }
}
