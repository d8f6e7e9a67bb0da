using System.ComponentModel;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// A text box for the scanner: Enter validates it once and then moves focus to Siguiente.
    /// </summary>
    public class CuadroTexto : TextBox
    {
        private bool saliendo;

        /// <summary>
        /// Where Enter leads once the box is validated, read after its Validated handlers ran.
        /// Null, or the box itself, keeps focus here.
        /// </summary>
        public Control Siguiente { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode != Keys.Enter)
                return;
            e.Handled = e.SuppressKeyPress = true;

            CancelEventArgs validacion = new CancelEventArgs();
            this.OnValidating(validacion);
            if (validacion.Cancel)
                return;
            this.OnValidated(System.EventArgs.Empty);

            Control siguiente = this.Siguiente;
            if (siguiente == null || siguiente == this)
                return;
            // The box was just validated: leaving it for the next control doesn't validate it again.
            this.saliendo = true;
            try
            {
                siguiente.Focus();
            }
            finally
            {
                this.saliendo = false;
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!this.saliendo)
                base.OnValidating(e);
        }

        protected override void OnValidated(System.EventArgs e)
        {
            if (!this.saliendo)
                base.OnValidated(e);
        }
    }
}
