using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Handed to a task's work while it runs.
    /// </summary>
    public class NotificadorProgreso
    {
    }

    /// <summary>
    /// A piece of work with a title, for ProgresoTarea to run.
    /// </summary>
    public abstract class Tarea
    {
        protected Tarea(string titulo)
        {
            this.Titulo = titulo;
        }

        public string Titulo { get; private set; }

        internal abstract void Ejecutar(NotificadorProgreso notificador);

        public static Tarea<T> CrearTarea<T>(string titulo, Func<NotificadorProgreso, T> trabajo)
        {
            return new Tarea<T>(titulo, trabajo);
        }
    }

    public class Tarea<T> : Tarea
    {
        private readonly Func<NotificadorProgreso, T> trabajo;

        internal Tarea(string titulo, Func<NotificadorProgreso, T> trabajo)
            : base(titulo)
        {
            this.trabajo = trabajo;
        }

        public T Resultado { get; private set; }

        internal override void Ejecutar(NotificadorProgreso notificador)
        {
            this.Resultado = this.trabajo(notificador);
        }
    }

    public static class ProgresoTarea
    {
        /// <summary>
        /// Runs the task's work off the UI thread while a small modal window shows its title, and
        /// returns when the work has ended. cancelable is not used.
        /// </summary>
        public static void Ejecutar(Tarea tarea, bool cancelable)
        {
            using (Form ventana = new Form())
            {
                ventana.Text = tarea.Titulo;
                ventana.ClientSize = new Size(200, 60);
                ventana.ControlBox = false;
                ventana.FormBorderStyle = FormBorderStyle.FixedDialog;
                ventana.StartPosition = FormStartPosition.CenterScreen;
                Label etiquetaTitulo = new Label();
                etiquetaTitulo.Dock = DockStyle.Fill;
                etiquetaTitulo.Text = tarea.Titulo + "...";
                etiquetaTitulo.TextAlign = ContentAlignment.MiddleCenter;
                ventana.Controls.Add(etiquetaTitulo);

                Task trabajo = null;
                ventana.Shown += delegate
                {
                    trabajo = Task.Factory.StartNew(() => tarea.Ejecutar(new NotificadorProgreso()));
                    trabajo.ContinueWith(t => ventana.BeginInvoke(new MethodInvoker(ventana.Close)));
                };
                ventana.ShowDialog();
                // Wait rethrows what the work threw.
                trabajo.Wait();
            }
        }
    }
}
