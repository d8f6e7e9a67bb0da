/*
 * A test harness that opens FormularioEntradaFabricacion with the application's own configuration,
 * after emptying the reading tables, and drives it as the scanner would. A 20 ms WinForms timer
 * polls the open forms on the UI thread. Each CuadroMensaje or order chooser is answered once,
 * from Respuestas or with Aceptar; its label texts go to Mensajes, and every window title goes to
 * Ventanas. Escanear, Pulsar and Dispose pump messages with DoEvents so the timer and the dialogs
 * get to run. Suelto and Pales read back stored readings through the package calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Rf.EntradaFabricacionB;
using Dalrazo.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EntradaFabricacion.Tests
{
    /// <summary>
    /// Opens the screen as Program does, on the stand-in database with no readings, and drives it
    /// as the scanner does. Its dialogs are answered from Respuestas (a button's text, or the
    /// start of the order to choose), or accepted; their texts go to Mensajes and every window's
    /// title to Ventanas.
    /// </summary>
    internal sealed class Pantalla : IDisposable
    {
        /// <summary>
        /// Reads the configuration file of the screen's assembly, so the harness uses the program's
        /// connection string and its Grupo and Empresa settings.
        /// </summary>
        private static readonly Configuration configuracion = ConfigurationManager.OpenExeConfiguration(typeof(FormularioEntradaFabricacion).Assembly.Location);

        public readonly IConector Conector = new Conector(configuracion.ConnectionStrings.ConnectionStrings["Erp"].ConnectionString);
        public readonly IEmpresa Empresa = new Empresa(new Grupo(configuracion.AppSettings.Settings["Grupo"].Value), configuracion.AppSettings.Settings["Empresa"].Value);
        public readonly FormularioEntradaFabricacion Formulario;
        public readonly Queue<string> Respuestas = new Queue<string>();
        public readonly List<string> Mensajes = new List<string>();
        public readonly HashSet<string> Ventanas = new HashSet<string>();
        /// <summary>
        /// A modal dialog stays in OpenForms until it closes; this set stops later ticks from
        /// answering the same dialog again.
        /// </summary>
        private readonly HashSet<Form> respondidas = new HashSet<Form>();
        private readonly Timer temporizador = new Timer();

        public Pantalla()
        {
            // Consultar is used only to run the TRUNCATE, which returns no rows, so its reader
            // function is never called.
            this.Conector.Ejecutar(contexto => contexto.Consultar("TRUNCATE erp.leidos, erp.pales_leidos, erp.cierres", r => 0));
            this.temporizador.Interval = 20;
            this.temporizador.Tick += delegate { this.Responder(); };
            this.temporizador.Start();
            // The timer is already running, so a dialog opened while the form is built or shown
            // gets answered inside that dialog's own modal loop.
            this.Formulario = new FormularioEntradaFabricacion("Entradas de fabricación", null, this.Conector, this.Empresa);
            this.Formulario.Show();
            Application.DoEvents();
        }

        public T Campo<T>(string nombre)
        {
            // Reads a private instance field of the form by name. This fails when no field has
            // that name, and the cast throws when the field's type differs.
            return (T)typeof(FormularioEntradaFabricacion).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Formulario);
        }

        /// <summary>
        /// The scanner's text in the box, then Enter.
        /// </summary>
        public void Escanear(string cuadro, string texto)
        {
            CuadroTexto cuadroTexto = this.Campo<CuadroTexto>(cuadro);
            cuadroTexto.Text = texto;
            // OnKeyDown is protected, so it is invoked by reflection to run the Enter handling:
            // validation first, then focus moves to Siguiente.
            typeof(CuadroTexto).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(cuadroTexto, new object[] { new KeyEventArgs(Keys.Enter) });
            Application.DoEvents();
        }

        public void Pulsar(string boton)
        {
            this.Campo<Boton>(boton).PerformClick();
            Application.DoEvents();
        }

        public string Texto(string control)
        {
            return this.Campo<Control>(control).Text;
        }

        public string Enfocado()
        {
            return this.Formulario.ActiveControl == null ? null : this.Formulario.ActiveControl.Name;
        }

        public decimal? Suelto(string tipo, int numero)
        {
            // DAME_LEIDO is called with null. SingleOrDefault gives null when the order has no row
            // and throws when it has several.
            return this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_LEIDO(null)
                .Where(r => r.GPOFTIP_COD == tipo && r.N_ORDEN == numero).Select(r => r.CANTIDAD).SingleOrDefault());
        }

        public string[] Pales(string tipo, int numero)
        {
            // Each pallet is rendered as SSCC=quantity, with " cerrado" appended when F_CIER is
            // not null.
            return this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null, "O", this.Empresa.Grupo.Codigo, this.Empresa.Codigo, tipo, numero)
                .Select(r => r.SSCC + "=" + r.CANTIDAD + (r.F_CIER == null ? "" : " cerrado")).ToArray());
        }

        private void Responder()
        {
            // ToArray takes a snapshot, because clicking a button closes a form and changes
            // OpenForms during the loop.
            foreach (Form ventana in Application.OpenForms.Cast<Form>().ToArray())
            {
                this.Ventanas.Add(ventana.Text);
                // Every window title is recorded, but only a CuadroMensaje or order chooser seen
                // for the first time goes on to be answered.
                if (!(ventana is CuadroMensaje || ventana is Dalrazo.Rf.Componentes.FormularioOrdenesFabricacion) || !this.respondidas.Add(ventana))
                    continue;
                List<Control> controles = Todos(ventana).ToList();
                this.Mensajes.AddRange(controles.OfType<Label>().Select(l => l.Text));
                // When Respuestas is empty, the answer is the button text Aceptar.
                string respuesta = this.Respuestas.Count > 0 ? this.Respuestas.Dequeue() : "Aceptar";
                // FindString matches the start of an item, ignoring case. A match selects that
                // order, and the answer becomes Aceptar so the choice is confirmed.
                foreach (ListBox lista in controles.OfType<ListBox>())
                    if (lista.FindString(respuesta) >= 0)
                    {
                        lista.SelectedIndex = lista.FindString(respuesta);
                        respuesta = "Aceptar";
                    }
                // Single throws when no button, or more than one, carries the answer's text.
                controles.OfType<Button>().Single(b => b.Text == respuesta).PerformClick();
            }
        }

        private static IEnumerable<Control> Todos(Control padre)
        {
            // Flattens the control tree depth-first, each control before its children, so buttons
            // nested in the bottom panel are found.
            return padre.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Todos(c)));
        }

        public void Dispose()
        {
            // Pumping messages after Close lets the close be processed before the timer stops and
            // the form is disposed.
            this.Formulario.Close();
            Application.DoEvents();
            this.temporizador.Dispose();
            this.Formulario.Dispose();
        }
    }
}
