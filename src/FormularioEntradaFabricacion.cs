/*
 * Runs a hand-held screen where finished production is entered by scanning article and pallet
 * codes and typing quantities, and where the accumulated readings of each order are then closed or
 * deleted. The nested LecturaPresentacion holds the current reading and queues a change for each
 * field, and the form's Validating and Validated handlers push scanned text into it and then flush
 * the queue onto the text boxes. In the article box, Validating looks up the article, the
 * candidate orders and the pallet's state, and Validated parses the text into the reading and
 * picks the next field. A typed quantity stores the reading through AcumularLectura and clears it.
 * "Dar cierre" closes every order with readings one at a time, and "Eliminar" deletes their
 * readings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf.Componentes;
using Dalrazo.Windows.Forms;

namespace Dalrazo.Rf.EntradaFabricacionB
{
    public class FormularioEntradaFabricacion : FormularioBase
    {
        /// <summary>
        /// Builds only the controls. Conector, Empresa and lecturaPresentacion stay null, so the
        /// handlers that use them need the other constructor.
        /// </summary>
        public FormularioEntradaFabricacion()
        {
            InitializeComponent();
        }

        public FormularioEntradaFabricacion(string nombre, Image icono, IConector conector, IEmpresa empresa)
            : base(nombre, icono)
        {
            InitializeComponent();

            Conector = conector;
            Empresa = empresa;
            // The Dalrazo parameter PDA_LEER_AECOC is read once, here: only the value "S" turns on
            // EAN/UCC-128 parsing, both in the article box and in LecturaPresentacion.
            paramPDA_LEER_AECOC = conector.Ejecutar(contexto => UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "PDA_LEER_AECOC", empresa).Valor == "S");
            textoCodigoArticulo.NormaEANUCC128 = paramPDA_LEER_AECOC;

            // The reading gets this form so that its queued notifications can write straight into
            // the form's controls.
            lecturaPresentacion = new LecturaPresentacion(conector, this, empresa, paramPDA_LEER_AECOC);
            etiquetaCodigo.Text = null;
            etiquetaDescripcion.Text = null;
            // Limpiar only queues the empty values; they reach the boxes and the order labels when
            // EjecutarNotificacionesPendientes runs next.
            lecturaPresentacion.Limpiar();
            lecturaPresentacion.EjecutarNotificacionesPendientes();

            // The designer sends the article box on to the lot box. With AECOC parsing the lot
            // comes inside the scanned code, so focus goes to the loose quantity instead, until
            // textoCodigoArticulo_Validated chooses the next field from each scan.
            if (paramPDA_LEER_AECOC)
                textoCodigoArticulo.Siguiente = textoCantidad;

            backgroundWorker1.RunWorkerAsync();
        }

        protected IConector Conector { get; private set; }
        protected IEmpresa Empresa
        {
            get { return empresa; }
            private set
            {
                empresa = value;
            }
        }
        /// <summary>
        /// Backing field of Empresa, which the lambdas below also read directly. Both hold the same
        /// value.
        /// </summary>
        private IEmpresa empresa;
        private LecturaPresentacion lecturaPresentacion;
        /// <summary>
        /// Cached result of the PDA_LEER_AECOC parameter, also read by textoPale_Validating.
        /// </summary>
        private bool paramPDA_LEER_AECOC;
        /// <summary>
        /// Set by textoPale_Validating when the user annuls a pallet, and read right after by
        /// textoPale_Validated to send focus back to the article box and rebuild the pallet box.
        /// </summary>
        private bool paleAnulado;


        /// <summary>
        /// Holds the reading being built: article, lot, pallet, the loose and pallet quantities and
        /// the chosen order. Each setter records a pending action instead of touching the controls,
        /// and the form runs those actions through EjecutarNotificacionesPendientes once a step
        /// ends.
        /// </summary>
        internal class LecturaPresentacion
        {
            /// <summary>
            /// Shape of the queued actions. Each one applies one captured value to one control.
            /// </summary>
            private delegate void Accion();
            private FormularioEntradaFabricacion formulario;
            /// <summary>
            /// Maps a property name, ignoring case, to the action that writes its value into the
            /// matching control. Names with no entry are dropped by NotificarCambio.
            /// </summary>
            private IDictionary<string, Action<object>> propiedades;
            /// <summary>
            /// Actions queued by NotificarCambio in call order. EjecutarNotificacionesPendientes
            /// runs and then empties it.
            /// </summary>
            private IList<Accion> notificacionesPendientes;
            private IConector conector;
            private IEmpresa empresa;
            private string codigoArticulo;
            private string lote;
            private string pale;
            private decimal cantidad;
            private decimal cantidadPale;
            /// <summary>
            /// Count taken from identifier "37" of the last scan, kept apart from the running
            /// CantidadPale total. ObtenerLectura passes this value, not the total, into the
            /// Lectura.
            /// </summary>
            private decimal cantidadLeidaPale;
            private OF orden;

            #region Propiedades de manipulación

            /// <summary>
            /// Copy of the form's AECOC flag, fixed at construction. It decides whether
            /// CodigoArticulo and Pale parse their input or take it as typed.
            /// </summary>
            public bool NormaAecoc { get; private set; }

            /// <summary>
            /// True when the last parsed scan took its article from identifier "02" rather than
            /// "01". textoPale_Validating uses it to require a pallet code.
            /// </summary>
            public bool EsEtiquetaPale { get; private set; }

            public string CodigoArticulo
            {
                get { return this.codigoArticulo; }
                // With AECOC parsing, one scan can fill several fields. "00" sets the pallet, "01"
                // or "02" the article, "10" the lot, and "37" adds to the pallet quantity. Null or
                // empty input clears only the article code. Every path ends by queuing the article
                // code.
                set
                {
                    Trace.WriteLine("=> LecturaPresentacion.CodigoArticulo");
                    if (string.IsNullOrEmpty(value))
                        this.codigoArticulo = null;
                    else
                    {
                        if (NormaAecoc)
                        {
                            // Any '¬' in the scanned text is replaced by EANUCC128.SeparadorGrupo
                            // before the text is split into identifiers.
                            string codigoLeido = (value ?? "").Replace('¬', EANUCC128.SeparadorGrupo);
                            IdentificadorAplicacion[] identificadores = EANUCC128.ObtenerIdentificadores(codigoLeido);

                            // When the text cannot be split into identifiers, both the article and
                            // the lot are cleared. The pallet and the quantities are kept.
                            if (identificadores == null)
                            {
                                this.codigoArticulo = null;
                                this.Lote = null;
                            }
                            else
                            {
                                // SingleOrDefault throws InvalidOperationException if an
                                // identifier appears more than once in one scan.
                                IdentificadorAplicacion ia00 = identificadores.SingleOrDefault(i => i.Clave == "00");
                                IdentificadorAplicacion ia01 = identificadores.SingleOrDefault(i => i.Clave == "01");
                                IdentificadorAplicacion ia02 = identificadores.SingleOrDefault(i => i.Clave == "02");
                                IdentificadorAplicacion ia10 = identificadores.SingleOrDefault(i => i.Clave == "10");
                                IdentificadorAplicacion ia37 = identificadores.SingleOrDefault(i => i.Clave == "37");

                                if (ia00 != null)
                                {
                                    // The pallet is written to the field and queued by hand, so
                                    // the Pale setter and its own parsing are skipped for this
                                    // value.
                                    this.pale = (string)ia00.Valor;
                                    this.NotificarCambio("Pale", this.Pale);
                                }
                                if (ia01 != null)
                                {
                                    this.codigoArticulo = (string)ia01.Valor;
                                    this.EsEtiquetaPale = false;
                                }
                                else if (ia02 != null)
                                {
                                    this.EsEtiquetaPale = true;
                                    this.codigoArticulo = (string)ia02.Valor;
                                }
                                else this.codigoArticulo = null;
                                // Without a "10" identifier the lot read earlier is kept.
                                if (ia10 != null)
                                    this.Lote = (string)ia10.Valor;
                                // With "37", e.g. a count of 10 on a running pallet total of 40,
                                // CantidadPale becomes 50 and cantidadLeidaPale 10. Without "37",
                                // a "01" scan counts one loose unit (3 becomes 4), and a "02" scan
                                // adds nothing.
                                if (ia37 != null)
                                {
                                    this.CantidadPale = this.CantidadPale + (int)ia37.Valor;
                                    this.cantidadLeidaPale = (int)ia37.Valor;
                                }
                                else 
                                    if (ia01 != null)
                                        this.Cantidad = this.Cantidad + 1;
                            }
                        }
                        else
                        {
                            // Without AECOC parsing the text is taken as the article code exactly
                            // as typed.
                            this.codigoArticulo = value;
                        }
                    }
                    this.NotificarCambio("CodigoArticulo", this.CodigoArticulo);
                    Trace.WriteLine("<= LecturaPresentacion.CodigoArticulo");
                }
            }

            public string Lote
            {
                get { return this.lote; }
                set
                {
                    Trace.WriteLine("=> LecturaPresentacion.Lote");
                    this.lote = value;
                    this.NotificarCambio("Lote", this.Lote);
                    Trace.WriteLine("<= LecturaPresentacion.Lote");
                }
            }

            public string Pale
            {
                get { return this.pale; }
                set
                {
                    Trace.WriteLine("=> LecturaPresentacion.Pale");
                    // With AECOC parsing only identifier "00" is taken. If the text parses but has
                    // no "00", the earlier pallet is kept. If it does not parse, the pallet is
                    // cleared.
                    if (NormaAecoc)
                    {
                        string codigoLeido = (value ?? "").Replace('¬', EANUCC128.SeparadorGrupo);
                        IdentificadorAplicacion[] identificadores = EANUCC128.ObtenerIdentificadores(codigoLeido);
                        if (identificadores == null)
                            this.pale = null;
                        else
                        {
                            IdentificadorAplicacion ia00 = identificadores.SingleOrDefault(i => i.Clave == "00");
                            if (ia00 != null)
                                this.pale = (string)ia00.Valor;
                        }
                    }
                    else
                    {
                        this.pale = value;
                    }
                    this.NotificarCambio("Pale", this.Pale);
                    Trace.WriteLine("<= LecturaPresentacion.Pale");
                }
            }

            public decimal Cantidad
            {
                get { return this.cantidad; }
                set
                {
                    Trace.WriteLine("=> LecturaPresentacion.Cantidad");
                    this.cantidad = value;
                    this.NotificarCambio("Cantidad", this.Cantidad);
                    Trace.WriteLine("<= LecturaPresentacion.Cantidad");
                }
            }

            public decimal CantidadPale
            {
                get { return this.cantidadPale; }
                set
                {
                    Trace.WriteLine("=> LecturaPresentacion.CantidadPale");
                    this.cantidadPale = value;
                    this.NotificarCambio("CantidadPale", this.CantidadPale);
                    Trace.WriteLine("<= LecturaPresentacion.CantidadPale");
                }
            }

            /// <summary>
            /// Selecting an order loads its totals read so far: loose quantities from DAME_LEIDO
            /// filtered by the order's type and number, and pallet quantities from
            /// DAME_PALES_LEIDOS_OPC with option "ONC". A null order leaves both totals as they
            /// were.
            /// </summary>
            public OF Orden
            {
                get
                {
                    return this.orden;
                }
                set
                {
                    this.orden = value;
                    if (this.orden != null)
                    {
                        var cantidadOrden = this.conector.Ejecutar(contexto => new
                            {
                                Cantidad = contexto.Cs_accspy_pkg.DAME_LEIDO(null).Where(i =>
                                    i.GPOFTIP_COD == this.orden.Tipo && i.N_ORDEN.Value == this.orden.Numero).Sum(i => i.CANTIDAD.Value),
                                CantidadPale = contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null, "ONC", this.empresa.Grupo.Codigo, this.empresa.Codigo, this.orden.Tipo, this.orden.Numero).Sum(i => i.CANTIDAD.Value)
                            });

                        // The totals go to the backing fields, so this setter queues no Cantidad
                        // or CantidadPale change, only the order's label and its enabled state.
                        this.cantidad = cantidadOrden.Cantidad;
                        this.cantidadPale = cantidadOrden.CantidadPale;
                    }

                    this.NotificarCambio("TipoYNumero", this.TipoYNumero);
                    this.NotificarCambio("HayOrdenSeleccionada", this.HayOrdenSeleccionada);
                }
            }

            /// <summary>
            /// Reads through the order, so it throws NullReferenceException unless
            /// HayOrdenSeleccionada is true. The same holds for Numero.
            /// </summary>
            public string Tipo
            {
                get
                {
                    return this.orden.Tipo;
                }
            }

            public int? Numero
            {
                get
                {
                    return this.orden.Numero;
                }
            }

            /// <summary>
            /// Type and number joined by a slash, e.g. type "A" with number 12 gives "A/12", or
            /// null when no order is chosen.
            /// </summary>
            public string TipoYNumero
            {
                get
                {
                    if (this.HayOrdenSeleccionada) return String.Format("{0}/{1}", this.Tipo, this.Numero);
                    return null;
                }
            }

            /// <summary>
            /// The order labels follow this value: false disables both labels and blanks the number
            /// label.
            /// </summary>
            public bool HayOrdenSeleccionada
            {
                get
                {
                    return this.orden != null;
                }
            }

            #endregion

            #region Constructor

            /// <summary>
            /// Fills the property-to-control map before any setter runs, because setters queue only
            /// names that are found there.
            /// </summary>
            public LecturaPresentacion(IConector conector, FormularioEntradaFabricacion formulario, IEmpresa empresa, bool normaAecoc)
            {
                this.formulario = formulario;
                this.propiedades = new Dictionary<string, Action<object>>(StringComparer.InvariantCultureIgnoreCase)
                    {
                        { "CodigoArticulo", (object valor) => this.formulario.textoCodigoArticulo.Text = Convert.ToString(valor) },
                        { "Lote", (object valor) => this.formulario.textoLote.Text = Convert.ToString(valor) },
                        { "TipoYNumero", (object valor) => this.formulario.etiquetaTipoYNumeroOrden.Text = Convert.ToString(valor) },
                        { "HayOrdenSeleccionada", (object valor) =>
                        {
                            // Both order labels share one Enabled value, taken from the notified
                            // flag.
                            this.formulario.etiquetaTituloTipoYNumeroOrden.Enabled =
                                this.formulario.etiquetaTipoYNumeroOrden.Enabled = Convert.ToBoolean(valor);

                            if (!Convert.ToBoolean(valor))
                                this.formulario.etiquetaTipoYNumeroOrden.Text = "";
                        }
                        },
                        { "Pale", (object valor) => this.formulario.textoPale.Text = Convert.ToString(valor)
                        },
                        { "Cantidad", (object valor) => this.formulario.textoCantidad.Text = Convert.ToString(valor)
                        },
                        { "CantidadPale", (object valor) => this.formulario.textoCantidadPale.Text = Convert.ToString(valor)
                        }
                    };
                this.notificacionesPendientes = new List<Accion>();
                this.conector = conector;
                this.empresa = empresa;
                this.NormaAecoc = normaAecoc;
                // This goes through the setter, so a zero for the loose quantity box is already
                // queued when the constructor returns. The pallet total is set on the field and
                // queues nothing.
                this.Cantidad = decimal.Zero;
                this.cantidadPale = default(decimal);
                this.EsEtiquetaPale = false;
            }

            #endregion

            #region Métodos de manipulación de la lectura

            /// <summary>
            /// Builds the record that AcumularLectura stores. The article is looked up from the
            /// current code as EAN-13, with the PDA_CODIF_EQUIV_ART parameter, and the lot is built
            /// from the lot text. Call it only once the code, the quantities and the order have
            /// been set.
            /// </summary>
            public Lectura ObtenerLectura()
            {
                Trace.WriteLine("=> LecturaPresentacion.ObtenerLectura()");

                Articulo articulo = this.conector.Ejecutar(contexto =>
                    ArticuloRf.ObtenerEAN13(contexto, this.empresa.Grupo, this.codigoArticulo, UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "PDA_CODIF_EQUIV_ART", this.empresa).Valor));
                Lote lote = Dalrazo.Datos.Entidades.Lote.Crear(this.lote);
                Lectura lectura = new Lectura(articulo, lote, this.pale, this.cantidad, cantidadLeidaPale, this.orden);

                Trace.WriteLine("<= LecturaPresentacion.ObtenerLectura()");
                return lectura;
            }

            /// <summary>
            /// Resets every field through its setter, so each reset is queued. Setting Orden to
            /// null also queues the disabled, blank order labels. The caller must run
            /// EjecutarNotificacionesPendientes for the boxes to show the reset.
            /// </summary>
            public void Limpiar()
            {
                Trace.WriteLine("=> LecturaPresentacion.Limpiar()");

                this.CodigoArticulo = null;
                this.Lote = null;
                this.Pale = null;
                this.Orden = null;
                this.cantidadLeidaPale = default(decimal);
                this.Cantidad = decimal.Zero;
                this.CantidadPale = decimal.Zero;
                this.EsEtiquetaPale = false;

                Trace.WriteLine("<= LecturaPresentacion.Limpiar()");
            }

            #endregion

            #region Notificaciones pendientes

            /// <summary>
            /// The closure captures the value at call time, so a later change to the same property
            /// queues a second action, and the last one queued wins when the queue runs.
            /// </summary>
            private void NotificarCambio(string propiedad, object valor)
            {
                Trace.WriteLine(String.Format("!> LecturaPresentacion.{0}", propiedad));
                Action<object> accion;
                if (this.propiedades.TryGetValue(propiedad, out accion))
                    this.notificacionesPendientes.Add(() => accion(valor));
                Trace.WriteLine(String.Format("<! LecturaPresentacion.{0}", propiedad));
            }

            /// <summary>
            /// Runs the queued actions in the order they were queued and then empties the queue.
            /// Nothing is written to the controls until this is called.
            /// </summary>
            public void EjecutarNotificacionesPendientes()
            {
                foreach (var notificacion in this.notificacionesPendientes)
                    notificacion();
                this.notificacionesPendientes.Clear();
            }
            #endregion
        }

        #region Códigos EAN
        /// <summary>
        /// Runs only when the article box parses EAN/UCC-128. It looks up the article from "01", or
        /// from "02" when "01" is missing, chooses the order, calls AlLeerOrdenFabricacion when a
        /// lot came in the scan, and then checks the pallet held by the reading. Setting e.Cancel
        /// keeps focus in the box, and then textoCodigoArticulo_Validated does not run.
        /// </summary>
        private void textoCodigoArticulo_Validating(object sender, CancelEventArgs e)
        {
            if (textoCodigoArticulo.NormaEANUCC128)
            {
                IdentificadorAplicacion[] identificadores = ((CuadroTextoEANUCC128)sender).ObtenerIdentificadores();
                if (identificadores != null)
                {
                    // SingleOrDefault throws if the scan holds the same identifier twice.
                    IdentificadorAplicacion identificadorArticulo = identificadores.SingleOrDefault(i => i.Clave == "01");
                    IdentificadorAplicacion identificadorEtiquetaLogistica = identificadores.SingleOrDefault(i => i.Clave == "02");
                    IdentificadorAplicacion identificadorLote = identificadores.SingleOrDefault(i => i.Clave == "10");
                    string codigoExterno;
                    // Any exception from the lookup is treated as an unknown article: the box
                    // keeps focus, a message is shown and the whole reading is cleared.
                    if (identificadorArticulo != null)
                    {
                        try
                        {
                            Articulo a = this.ObtenerArticulo((string)identificadorArticulo.Valor, identificadores);
                            codigoExterno = a.Codigo;
                            this.etiquetaCodigo.Text = codigoExterno;
                            this.etiquetaDescripcion.Text = a.Descripcion;
                        }
                        catch
                        {
                            e.Cancel = true;
                            CuadroMensaje.Abrir(this, "El artículo no existe");
                            this.etiquetaCodigo.Text = null;
                            this.etiquetaDescripcion.Text = null;
                            this.lecturaPresentacion.Limpiar();
                            return;
                        }
                    }
                    else if (identificadorEtiquetaLogistica != null)
                    {
                        try
                        {
                            Articulo articulo = this.ObtenerArticulo((string)identificadorEtiquetaLogistica.Valor, identificadores);
                            codigoExterno = articulo.Codigo;
                            this.etiquetaCodigo.Text = codigoExterno;
                            this.etiquetaDescripcion.Text = articulo.Descripcion;
                        }
                        catch
                        {
                            e.Cancel = true;
                            CuadroMensaje.Abrir(this, "El artículo no existe");
                            this.etiquetaCodigo.Text = null;
                            this.etiquetaDescripcion.Text = null;
                            this.lecturaPresentacion.Limpiar();
                            return;
                        }
                    }
                    else
                    {
                        // A scan with neither "01" nor "02", such as a pallet label with only
                        // "00", blanks the article labels and skips the order search.
                        codigoExterno = null;
                        this.etiquetaCodigo.Text = null;
                        this.etiquetaDescripcion.Text = null;
                    }
                    string lote;
                    if (identificadorLote != null)
                        lote = (string)identificadorLote.Valor;
                    else
                        lote = null;

                    // Orders are looked up only when an article was found. The lot, which may be
                    // null, is passed to ObtenerOrdenesFabricacion.
                    if (!String.IsNullOrEmpty(codigoExterno))
                    {
                        // Starts from the current order so that the selection dialog can preselect
                        // it through the ref argument.
                        var nuevaOrden = this.lecturaPresentacion.Orden;

                        // Distinct removes repeated orders before counting, so one order listed
                        // twice counts as one and is taken without a dialog.
                        OF[] ordenes = this.ObtenerOrdenesFabricacion(codigoExterno, lote).Distinct().ToArray();
                        int numOrdenes = ordenes.Count();

                        // Zero orders cancels validation and clears the reading. Exactly one order
                        // is taken as is. More than one opens a list, and the order changes only
                        // when the user accepts it.
                        if (numOrdenes == 0)
                        {
                            e.Cancel = true;
                            CuadroMensaje.Abrir(this, "El artículo leído no está asociado a ninguna OF.");
                            this.etiquetaCodigo.Text = null;
                            this.etiquetaDescripcion.Text = null;
                            this.lecturaPresentacion.Limpiar();
                        }
                        else if (numOrdenes == 1)
                        {
                            this.lecturaPresentacion.Orden = ordenes.Single();
                        }
                        else
                        {
                            DialogResult result = FormularioOrdenesFabricacion.Abrir(ordenes, ref nuevaOrden);
                            if (result == System.Windows.Forms.DialogResult.OK)
                            {
                                this.lecturaPresentacion.Orden = nuevaOrden;
                            }
                        }
                        // Runs after any selection, with the order now held by the reading. That
                        // order may be null when the list was not accepted and no order was chosen
                        // earlier.
                        if (numOrdenes > 0 && !String.IsNullOrEmpty(lote))
                        {
                            nuevaOrden = this.lecturaPresentacion.Orden;
                            this.AlLeerOrdenFabricacion(this.Empresa, nuevaOrden, lote, codigoExterno);
                        }
                    }

                    // Pale here holds a pallet kept from an earlier scan. A scan with "00" keeps
                    // focus in this box, see textoCodigoArticulo_Validated, so the next scan is
                    // checked against that pallet.
                    if (!string.IsNullOrEmpty(this.lecturaPresentacion.Pale))
                    {
                        OF orden = this.lecturaPresentacion.Orden;
                        string pale = this.lecturaPresentacion.Pale;

                        var pales = orden == null ? new FilaPaleLeido[0] : this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null,
                            "O", this.empresa.Grupo.Codigo, this.empresa.Codigo, orden.Tipo, orden.Numero).ToArray());
                        // A pallet counts as active when this order already has a reading for it
                        // with no closing date (F_CIER null). With no order chosen the list is
                        // empty, so the check falls through to the other-closing query.
                        bool palesActivos = pales.Any(i => i.SSCC == pale && i.F_CIER == null);
                        if (palesActivos)
                        {
                            // Yes annuls the pallet's reading in the database and clears the
                            // reading and the box. No cancels validation and keeps focus in the
                            // box.
                            DialogResult result = CuadroMensaje.Abrir(this, "El palé ya ha sido leído en este cierre, ¿desea anularlo?", BotonCuadroMensaje.SiNo);
                            if (result == DialogResult.Yes)
                            {
                                // For example, open pallets of 40 and 30 where the one being
                                // annulled is the 30 leaves 40.
                                this.lecturaPresentacion.CantidadPale = pales.Where(i => i.SSCC != pale).Sum(i => i.CANTIDAD.Value);
                                
                                this.Conector.Ejecutar(contexto =>
                                    contexto.Cs_accspy_pkg.ANULAR_PALE_LEIDO(null, this.Empresa.Grupo.Codigo, this.Empresa.Codigo,
                                        orden.Tipo, orden.Numero, pale));

                                this.etiquetaCodigo.Text = null;
                                this.etiquetaDescripcion.Text = null;
                                this.lecturaPresentacion.Limpiar();
                                this.textoCodigoArticulo.ResetText();
                            }
                            else
                                e.Cancel = true;
                        }
                        else
                        {
                            // Otherwise the code asks whether the pallet was read in another
                            // closing. The warning clears the reading and the label in the box,
                            // which textoCodigoArticulo_Validated would read again, but does not
                            // cancel, so focus moves on.
                            var palesInactivos = this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DIME_SI_PALE_LEIDO_SN(pale) == "S");
                            // "S" from DIME_SI_PALE_LEIDO_SN means the pallet was already read,
                            // and it is taken as read in another closing because it is not active
                            // in this order.
                            if (palesInactivos)
                            {
                                this.lecturaPresentacion.CantidadPale = pales.Where(i => i.F_CIER == null).Sum(i => i.CANTIDAD.Value);
                                
                                CuadroMensaje.Abrir(this, "El palé ya ha sido leído en otro cierre.");
                                this.etiquetaCodigo.Text = null;
                                this.etiquetaDescripcion.Text = null;
                                this.lecturaPresentacion.Limpiar();
                                this.textoCodigoArticulo.ResetText();
                            }
                        }
                    }

                }
                else
                {
                    // Without EAN/UCC-128 parsing no lookup happens here: the article labels are
                    // blanked and the text is handled only in Validated.
                    this.etiquetaCodigo.Text = null;
                    this.etiquetaDescripcion.Text = null;
                }
            }
        }

        /// <summary>
        /// Looks up the article by code with the PDA_CODIF_EQUIV_ART parameter. An unknown code
        /// shows up as an exception, which the callers catch. This version uses only the code. The
        /// identifiers are passed so that overrides can read them.
        /// </summary>
        protected virtual Articulo ObtenerArticulo(string p_codigo, IdentificadorAplicacion[] p_identificadores)
        {
            return this.Conector.Ejecutar(p_contexto =>
                UtilidadesArticulo.ObtenerArticulo(p_contexto, this.Empresa.Grupo, p_codigo,
                    UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "PDA_CODIF_EQUIV_ART", this.Empresa).Valor));
        }

        /// <summary>
        /// Empty hook, called after the order is chosen and only when the scan carried a lot.
        /// </summary>
        protected virtual void AlLeerOrdenFabricacion(IEmpresa Empresa, OF orden, string lote, string codigoArticulo)
        {
        }

        /// <summary>
        /// Lists the orders of the company for the article code. For each one it asks
        /// DAME_ARTICULO_OF for the order's own article and loads it. The lot is not used in this
        /// version. N_ORDEN.Value throws if an order comes back without a number.
        /// </summary>
        protected virtual OF[] ObtenerOrdenesFabricacion(string codigoArticulo, string lote)
        {
            return this.Conector.Ejecutar(contexto =>
                contexto.Cs_accspy_pkg.DAME_OF(this.Empresa.Grupo.Codigo, this.Empresa.Codigo, codigoArticulo).Select(i =>
                    new { i.GPOFTIP_COD, i.N_ORDEN, GAART_COD = contexto.Gpof_pkg.DAME_ARTICULO_OF(this.Empresa.Grupo.Codigo, this.Empresa.Codigo, i.GPOFTIP_COD, i.N_ORDEN) }).Select(i =>
                        new OF(this.Empresa, i.GPOFTIP_COD, i.N_ORDEN.Value, UtilidadesArticulo.ObtenerArticulo(contexto, this.Empresa.Grupo, i.GAART_COD))).ToArray());
        }
        #endregion

        /// <summary>
        /// Chooses where focus goes after a scan. "00" keeps focus in this box so the article label
        /// can follow, "02" goes to the pallet box, and anything else goes to the loose quantity.
        /// The text is then parsed into the reading and shown at once.
        /// </summary>
        private void textoCodigoArticulo_Validated(object sender, EventArgs e)
        {
            if (textoCodigoArticulo.NormaEANUCC128)
            {
                IdentificadorAplicacion[] identificadores = ((CuadroTextoEANUCC128)sender).ObtenerIdentificadores();
                if (identificadores != null)
                {
                    IdentificadorAplicacion identificadorPale = identificadores.SingleOrDefault(i => i.Clave == "00");
                    IdentificadorAplicacion identificadorEtiquetaLogistica = identificadores.SingleOrDefault(i => i.Clave == "02");

                    if (identificadorPale != null)
                        this.textoCodigoArticulo.Siguiente = this.textoCodigoArticulo;
                    else if(identificadorEtiquetaLogistica != null)
                        this.textoCodigoArticulo.Siguiente = this.textoPale;
                    else
                        this.textoCodigoArticulo.Siguiente = this.textoCantidad;
                }
            }

            // This runs even when EAN/UCC-128 is off, and then the text is stored as typed.
            this.lecturaPresentacion.CodigoArticulo = this.textoCodigoArticulo.Text;
            this.lecturaPresentacion.EjecutarNotificacionesPendientes();
        }

        /// <summary>
        /// Adds one reading to the order's running totals. Lectura.Orden must not be null, which
        /// both callers check through HayOrdenSeleccionada first.
        /// </summary>
        private void AcumularLectura(Lectura lectura)
        {
            this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.ACUMULAR_LEIDO(null, this.Empresa.Grupo.Codigo, this.Empresa.Codigo, lectura.Orden.Tipo, lectura.Orden.Numero, lectura.Cantidad, lectura.Pale, lectura.CantidadPale));
        }

        /// <summary>
        /// With AECOC parsing, a "00" in the pallet box runs the same active-pallet and
        /// other-closing checks as the article box. A parsed text with no "00", or text that does
        /// not parse, is refused only after a "02" article scan. Without AECOC, only an empty box
        /// after a "02" scan is refused.
        /// </summary>
        private void textoPale_Validating(object sender, CancelEventArgs e)
        {
            // Reset on every validation so that only an annulment made in this pass triggers the
            // rebuild in textoPale_Validated.
            paleAnulado = false;
            if (paramPDA_LEER_AECOC)
            {
                IdentificadorAplicacion[] identificadores = EANUCC128.ObtenerIdentificadores(textoPale.Text.Replace('¬', EANUCC128.SeparadorGrupo));
                if (identificadores != null)
                {
                    // The order comes from the reading. With no order, pales is empty and only the
                    // other-closing query can reject the pallet.
                    OF orden = this.lecturaPresentacion.Orden;
                    IdentificadorAplicacion identificadorPale = identificadores.SingleOrDefault(i => i.Clave == "00");
                    if (identificadorPale != null)
                    {
                        string pale = (string)identificadorPale.Valor;

                        var pales = orden == null ? new FilaPaleLeido[0] : this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null,
                            "O", this.empresa.Grupo.Codigo, this.empresa.Codigo, orden.Tipo, orden.Numero).ToArray());
                        bool palesActivos = pales.Any(i => i.SSCC == pale && i.F_CIER == null);
                        if (palesActivos)
                        {
                            DialogResult result = CuadroMensaje.Abrir(this, "El palé ya ha sido leído en este cierre, ¿desea anularlo?", BotonCuadroMensaje.SiNo);
                            if (result == DialogResult.Yes)
                            {
                                this.lecturaPresentacion.CantidadPale = pales.Where(i => i.SSCC != pale).Sum(i => i.CANTIDAD.Value);
                                
                                this.Conector.Ejecutar(contexto =>
                                    contexto.Cs_accspy_pkg.ANULAR_PALE_LEIDO(null, this.Empresa.Grupo.Codigo, this.Empresa.Codigo,
                                        orden.Tipo, orden.Numero, pale));

                                this.etiquetaCodigo.Text = null;
                                this.etiquetaDescripcion.Text = null;
                                this.lecturaPresentacion.Limpiar();

                                // Tells textoPale_Validated to send focus back to the article box
                                // and rebuild this box.
                                paleAnulado = true;
                                textoPale.ResetText();
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            var palesInactivos = this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DIME_SI_PALE_LEIDO_SN(pale) == "S");
                            if (palesInactivos)
                            {
                                // The reading is cleared but validation is not cancelled, so focus
                                // moves on with an empty box.
                                this.lecturaPresentacion.CantidadPale = pales.Where(i => i.F_CIER == null).Sum(i => i.CANTIDAD.Value);
                                
                                CuadroMensaje.Abrir(this, "El palé ya ha sido leído en otro cierre.");
                                this.etiquetaCodigo.Text = null;
                                this.etiquetaDescripcion.Text = null;
                                this.lecturaPresentacion.Limpiar();
                                textoPale.ResetText();
                            }
                        }
                    }
                    else if (this.lecturaPresentacion.EsEtiquetaPale)
                    {
                        e.Cancel = true;
                    }
                }
                else if (this.lecturaPresentacion.EsEtiquetaPale)
                {
                    e.Cancel = true;
                }
            }
            else if(this.lecturaPresentacion.EsEtiquetaPale && string.IsNullOrEmpty(textoPale.Text))
            {
                e.Cancel = true;
            }
        }

        private void textoPale_Validated(object sender, EventArgs e)
        {
            // The text is always passed to the reading, even when empty or after an annulment.
            // Then the queue is flushed.
            this.lecturaPresentacion.Pale = textoPale.Text;
            this.lecturaPresentacion.EjecutarNotificacionesPendientes();

            // After an annulment, or with an empty box, focus goes back to the article box and the
            // pallet box is swapped for a new one. Otherwise it goes to the pallet quantity.
            if (paleAnulado || string.IsNullOrEmpty(textoPale.Text))
            {
                // This is set on the old box, which is removed and disposed right after. The new
                // box starts with Siguiente null.
                this.textoPale.Siguiente = this.textoCodigoArticulo;

                tableLayoutPanel1.SuspendLayout();
                try
                {
                    // The new box takes the old one's name, tab index and both handlers, and goes
                    // into column 1, row 5. SuspendLayout and the finally block keep the panel
                    // from redrawing halfway and resume its layout even if a step throws.
                    this.tableLayoutPanel1.Controls.Remove(textoPale);
                    textoPale.Dispose();
                    this.textoPale = new CuadroTexto();
                    this.textoPale.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    this.textoPale.Location = new Point(56, 82);
                    this.textoPale.Name = "textoPale";
                    this.textoPale.Siguiente = null;
                    this.textoPale.Size = new Size(147, 20);
                    this.textoPale.TabIndex = 12;
                    this.textoPale.Validating += new CancelEventHandler(this.textoPale_Validating);
                    this.textoPale.Validated += new EventHandler(this.textoPale_Validated);
                    this.tableLayoutPanel1.Controls.Add(this.textoPale, 1, 5);
                }
                finally
                {
                    tableLayoutPanel1.ResumeLayout();
                }
            }
            else
                this.textoPale.Siguiente = this.textoCantidadPale;
        }

        #region Cantidades y lotes
        /// <summary>
        /// Focus goes back to the article box each time the form is activated, so the scanner
        /// always types there first.
        /// </summary>
        private void FormularioEntradaFabricacion_Activated(object sender, EventArgs e)
        {
            textoCodigoArticulo.Focus();
        }

        /// <summary>
        /// "Dar cierre": sums, per order type and number, the loose readings and the pallet
        /// readings of option "NC", counting null quantities as zero and leaving out orders whose
        /// total is zero. For example, loose 5 and 3 plus a pallet of 40 on one order give one
        /// close of 48.
        /// </summary>
        private void botonAceptar_Click(object sender, EventArgs e)
        {
            var lecturas = this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_LEIDO(null).Select(r => new { r.GPOFTIP_COD, r.N_ORDEN, CANTIDAD = r.CANTIDAD.GetValueOrDefault(decimal.Zero) })
                .Concat(contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null, "NC", null, null, null, null)
                    .Select(r => new { r.GPOFTIP_COD, r.N_ORDEN, CANTIDAD = r.CANTIDAD.GetValueOrDefault(decimal.Zero) }))
                .GroupBy(s => new { s.GPOFTIP_COD, s.N_ORDEN }, s => s.CANTIDAD, (k, s) => new { k.GPOFTIP_COD, k.N_ORDEN, CANTIDAD = s.Sum() }).Where(c => c.CANTIDAD != decimal.Zero)
                .ToArray());
            
            // With no order left to close only a message is shown, and the current reading is
            // kept.
            if (lecturas.Count() == 0)
            {
                CuadroMensaje.Abrir(this, "No se ha iniciado ningún cierre.");
            }
            else
            {
                // Each order is closed in its own Ejecutar call. An exception is caught, turned
                // into a message and collected, and the loop goes on with the next order.
                Tarea<List<string>> tarea = Tarea.CrearTarea<List<string>>("Realizando cierre", delegate(NotificadorProgreso t)
                {
                    List<string> resultado = new List<string>();
                    foreach (var lectura in lecturas)
                    {
                        try
                        {
                            this.Conector.Ejecutar(contexto =>
                                    {
                                        // Only writes the order's totals to the trace. The
                                        // returned sum is not used here.
                                        TrazaLecturaEnElCierre(contexto, "Antes del cierre", Empresa, lectura.GPOFTIP_COD, lectura.N_ORDEN.Value);
                                        string articulo = contexto.Gpof_pkg.DAME_ARTICULO_OF(empresa.Grupo.Codigo, empresa.Codigo,
                                            lectura.GPOFTIP_COD, lectura.N_ORDEN);
                                        // The readings are deleted only after REALIZA_CIERRE
                                        // returns. If closing throws, the readings stay and the
                                        // order is offered again on the next "Dar cierre".
                                        contexto.Cs_accspy_pkg.REALIZA_CIERRE(Empresa.Grupo.Codigo, Empresa.Codigo,
                                            lectura.GPOFTIP_COD, lectura.N_ORDEN, articulo, lectura.CANTIDAD);
                                        contexto.Cs_accspy_pkg.BORRAR_TODO_LEIDO(null, Empresa.Grupo.Codigo, Empresa.Codigo,
                                            lectura.GPOFTIP_COD, lectura.N_ORDEN);
                                    }
                                );
                        }
                        catch (Exception ex)
                        {
                            string titulo = String.Format("ZENDEVEL: Error en cierre OF {0}/{1}", lectura.GPOFTIP_COD, lectura.N_ORDEN);
                            string msg = String.Format("Se ha producido un error al cerrar la OF {0}/{1} y cantidad {2}: \n{3}", lectura.GPOFTIP_COD, lectura.N_ORDEN, lectura.CANTIDAD, ex.Message);
                            Trace.WriteLine(msg);
                            resultado.Add(msg);
                        }
                    }
                    return resultado;
                });

                ProgresoTarea.Ejecutar(tarea, false);
                // The collected errors are shown one dialog at a time once the task has run. The
                // reading is reset either way.
                if (tarea.Resultado.Any())
                {
                    foreach (string men in tarea.Resultado)
                        CuadroMensaje.Abrir(this, men);
                }
                this.IniciarLecturaNueva(this.lecturaPresentacion);
            }
        }

        /// <summary>
        /// Writes to the trace the order's loose readings, filtered by group, company, type and
        /// number, and its pallet readings of option "ONC", with counts and total. It returns the
        /// same total, where a null quantity throws at Value.
        /// </summary>
        private static decimal TrazaLecturaEnElCierre(IContexto contexto, string momento, IEmpresa empresa, string gpoftip_cod, int n_orden)
        {
            var lecturas = contexto.Cs_accspy_pkg.DAME_LEIDO(null).Where(r => r.EMPGRUPO_COD == empresa.Grupo.Codigo && r.EMP_COD == empresa.Codigo
                && r.GPOFTIP_COD == gpoftip_cod && r.N_ORDEN == n_orden).ToArray();
            var pales = contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null, "ONC", empresa.Grupo.Codigo, empresa.Codigo, gpoftip_cod, n_orden).ToArray();

            Trace.WriteLine(String.Format("{0} - Sueltos: {1} en {2} lecturas", momento, lecturas.Sum(r => r.CANTIDAD), lecturas.Count()));
            Trace.WriteLine(String.Format("{0} - Pales: {1} en {2} lecturas", momento, pales.Sum(r => r.CANTIDAD), pales.Count()));
            Trace.WriteLine(String.Format("{0} - Total leído: {1} en {2} lecturas", momento, lecturas.Sum(r => r.CANTIDAD) + pales.Sum(r => r.CANTIDAD), lecturas.Count() + pales.Count()));

            return lecturas.Sum(r => r.CANTIDAD.Value) + pales.Sum(r => r.CANTIDAD.Value);
        }
        #endregion

        /// <summary>
        /// Clears the labels and the reading, flushes the queue and puts focus on the article box.
        /// It works on the field, not on its parameter.
        /// </summary>
        private void IniciarLecturaNueva(LecturaPresentacion lecturaPresentacion)
        {
            this.etiquetaCodigo.Text = null;
            this.etiquetaDescripcion.Text = null;
            this.lecturaPresentacion.Limpiar();
            this.lecturaPresentacion.EjecutarNotificacionesPendientes();

            textoCodigoArticulo.Focus();
        }

        /// <summary>
        /// Draws one line along the top edge of the quantities table, from x 0 to Width − 1.
        /// </summary>
        private void tablaCantidades_Paint(object sender, PaintEventArgs e)
        {
            using (var pen = new Pen(Color.FromArgb(198, 196, 179)))
            {
                e.Graphics.DrawLine(pen, new Point(0, 0), new Point(this.tablaCantidades.Width - 1, 0));
            }
        }

        /// <summary>
        /// Refuses text that decimal.TryParse cannot read in the current culture, empty text
        /// included. Cancelling keeps focus here, so textoCantidad_Validated only ever sees
        /// parsable text.
        /// </summary>
        private void textoCantidad_Validating(object sender, CancelEventArgs e)
        {
            decimal value;
            if (!Decimal.TryParse(textoCantidad.Text, out value))
            {
                CuadroMensaje.Abrir(this, "No es una cantidad válida");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same check for the pallet quantity, which the designer makes read-only.
        /// </summary>
        private void textoCantidadPale_Validating(object sender, CancelEventArgs e)
        {
            decimal value;
            if (!Decimal.TryParse(textoCantidadPale.Text, out value))
            {
                CuadroMensaje.Abrir(this, "No es una cantidad válida");
                e.Cancel = true;
            }
        }

        private void textoCantidad_Validated(object sender, EventArgs e)
        {
            Trace.WriteLine("=> textoCantidad_Validated");
            // The typed quantity replaces the count built up by the scans. For example, after four
            // "01" scans showing 4, typing 6 stores a reading of 6.
            this.lecturaPresentacion.Cantidad = decimal.Parse(textoCantidad.Text);

            // The reading is stored only when an article code and an order are present, and it is
            // cleared either way. A code without an order is not stored, and the user is told.
            if (!String.IsNullOrEmpty(this.textoCodigoArticulo.Text) && !this.lecturaPresentacion.HayOrdenSeleccionada)
                CuadroMensaje.Abrir(this, "No hay ninguna OF seleccionada. La lectura no se ha guardado.");
            else if(!String.IsNullOrEmpty(this.textoCodigoArticulo.Text))
            { 
                var lectura = this.lecturaPresentacion.ObtenerLectura();
                this.AcumularLectura(lectura);
            }

            this.etiquetaCodigo.Text = null;
            this.etiquetaDescripcion.Text = null;
            this.lecturaPresentacion.Limpiar();
            this.lecturaPresentacion.EjecutarNotificacionesPendientes();
            Trace.WriteLine("<= textoCantidad_Validated");
        }

        /// <summary>
        /// Same store-and-clear step as textoCantidad_Validated, but with the pallet total taken
        /// from its box.
        /// </summary>
        private void textoCantidadPale_Validated(object sender, EventArgs e)
        {
            Trace.WriteLine("=> textoCantidadPale_Validated");
            this.lecturaPresentacion.CantidadPale = decimal.Parse(textoCantidadPale.Text);

            if (!String.IsNullOrEmpty(this.textoCodigoArticulo.Text) && !this.lecturaPresentacion.HayOrdenSeleccionada)
                CuadroMensaje.Abrir(this, "No hay ninguna OF seleccionada. La lectura no se ha guardado.");
            else if (!String.IsNullOrEmpty(this.textoCodigoArticulo.Text))
            {
                var lectura = this.lecturaPresentacion.ObtenerLectura();
                this.AcumularLectura(lectura);
            }

            this.etiquetaCodigo.Text = null;
            this.etiquetaDescripcion.Text = null;
            this.lecturaPresentacion.Limpiar();
            this.lecturaPresentacion.EjecutarNotificacionesPendientes();
            Trace.WriteLine("<= textoCantidadPale_Validated");
        }

        #region Presentación

        /// <summary>
        /// Draws an open bracket along the bottom of a label: from 3 pixels above the bottom-left
        /// corner down and across to the bottom-right corner and back up 3 pixels. For height 13
        /// and width 128: (0,9), (0,12), (127,12), (127,9).
        /// </summary>
        private void etiqueta_Paint(object sender, PaintEventArgs e)
        {
            Control control = ((Control)sender);
            using (var pen = new Pen(Color.FromArgb(198, 198, 179)))
            {
                e.Graphics.DrawLines(pen, new[] { new Point(0, control.Height - 4), new Point(0, control.Height - 1),
                   new Point(control.Width - 1, control.Height - 1), new Point(control.Width - 1, control.Height - 4) });
            }
        }
        #endregion

        #region Eliminar cierre
        private void botonEliminarCierre_Click(object sender, EventArgs e)
        {
            // The orders with loose or open pallet readings, as "Dar cierre" takes them, once each.
            var lecturas = this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_LEIDO(null).Select(r => new { r.GPOFTIP_COD, r.N_ORDEN })
                .Concat(contexto.Cs_accspy_pkg.DAME_PALES_LEIDOS_OPC(null, "NC", null, null, null, null).Select(r => new { r.GPOFTIP_COD, r.N_ORDEN }))
                .Distinct().ToArray());

            // The count is of orders, and each one deletes all its readings.
            string texto = lecturas.Count() == 1 ? "Tiene un cierre en curso. ¿Desea eliminarlo?" :
                String.Format("Tiene {0} cierres en curso. ¿Desea eliminarlos?", lecturas.Count());
            // With no orders the text reads "Tiene 0 cierres en curso", and Yes then only resets
            // the reading. No leaves both the database and the reading untouched.
            DialogResult result = CuadroMensaje.Abrir(this, texto, BotonCuadroMensaje.SiNo);
            if (result == DialogResult.Yes)
            {
                // Each order's readings are deleted in a separate call, under the company held by
                // the form.
                foreach (var lectura in lecturas)
                    this.Conector.Ejecutar(contexto =>
                            contexto.Cs_accspy_pkg.BORRAR_TODO_LEIDO(null, empresa.Grupo.Codigo, empresa.Codigo,
                                lectura.GPOFTIP_COD, lectura.N_ORDEN)
                        );

                this.IniciarLecturaNueva(this.lecturaPresentacion);
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer's components when disposing, then lets the base class dispose the
        /// form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Stays null unless the designer adds components, which is why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the layout for a 240×320 screen. tableLayoutPanel1 holds, by row: article, code,
        /// description, lot, order, pallet, an empty row 6 and the quantities table. Siguiente
        /// chains article to lot to loose quantity to "Dar cierre", and pallet quantity to "Dar
        /// cierre". The labels and buttons are registered in prompts under format "PDA_ENT_FAB2".
        /// </summary>
        private void InitializeComponent()
        {
            this.marco2 = new Dalrazo.Windows.Forms.Marco();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.etiquetaTipoYNumeroOrden = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.etiquetaTituloTipoYNumeroOrden = new System.Windows.Forms.Label();
            this.textoPale = new Dalrazo.Windows.Forms.CuadroTexto();
            this.tablaCantidades = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textoCantidad = new Dalrazo.Windows.Forms.CuadroTexto();
            this.botonAceptar = new Dalrazo.Windows.Forms.Boton();
            this.textoCantidadPale = new Dalrazo.Windows.Forms.CuadroTexto();
            this.textoCodigoArticulo = new Dalrazo.Rf.Componentes.CuadroTextoEANUCC128();
            this.textoLote = new Dalrazo.Windows.Forms.CuadroTexto();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.etiquetaCodigo = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.etiquetaDescripcion = new System.Windows.Forms.Label();
            this.botonEliminarCierre = new Dalrazo.Windows.Forms.Boton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.prompts = new Dalrazo.Windows.Forms.Prompts();
            this.marco1.SuspendLayout();
            this.marco2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tablaCantidades.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.marco2);
            this.marco1.Text = "Entradas de fabricación";
            this.marco1.Controls.SetChildIndex(this.marco2, 0);
            // 
            // marco2
            // 
            this.marco2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.marco2.Color1 = System.Drawing.Color.Transparent;
            this.marco2.Color2 = System.Drawing.Color.Transparent;
            this.marco2.Controls.Add(this.tableLayoutPanel1);
            this.marco2.Location = new System.Drawing.Point(7, 41);
            this.marco2.Name = "marco2";
            this.marco2.Size = new System.Drawing.Size(216, 236);
            this.marco2.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.etiquetaTipoYNumeroOrden, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.etiquetaTituloTipoYNumeroOrden, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textoPale, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.tablaCantidades, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.textoCodigoArticulo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textoLote, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.etiquetaCodigo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.etiquetaDescripcion, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(206, 230);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // etiquetaTipoYNumeroOrden
            // 
            this.etiquetaTipoYNumeroOrden.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.etiquetaTipoYNumeroOrden.Location = new System.Drawing.Point(75, 101);
            this.etiquetaTipoYNumeroOrden.Margin = new System.Windows.Forms.Padding(3, 7, 3, 7);
            this.etiquetaTipoYNumeroOrden.Name = "etiquetaTipoYNumeroOrden";
            this.etiquetaTipoYNumeroOrden.Size = new System.Drawing.Size(128, 13);
            this.etiquetaTipoYNumeroOrden.TabIndex = 14;
            this.etiquetaTipoYNumeroOrden.Paint += new System.Windows.Forms.PaintEventHandler(this.etiqueta_Paint);
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.prompts.SetItem(this.label4, "prompt4");
            this.label4.Location = new System.Drawing.Point(3, 127);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Palé:";
            // 
            // etiquetaTituloTipoYNumeroOrden
            // 
            this.etiquetaTituloTipoYNumeroOrden.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.etiquetaTituloTipoYNumeroOrden.AutoSize = true;
            this.prompts.SetItem(this.etiquetaTituloTipoYNumeroOrden, "prompt3");
            this.etiquetaTituloTipoYNumeroOrden.Location = new System.Drawing.Point(3, 101);
            this.etiquetaTituloTipoYNumeroOrden.Margin = new System.Windows.Forms.Padding(3, 7, 3, 7);
            this.etiquetaTituloTipoYNumeroOrden.Name = "etiquetaTituloTipoYNumeroOrden";
            this.etiquetaTituloTipoYNumeroOrden.Size = new System.Drawing.Size(24, 13);
            this.etiquetaTituloTipoYNumeroOrden.TabIndex = 13;
            this.etiquetaTituloTipoYNumeroOrden.Text = "OF:";
            // 
            // textoPale
            // 
            this.textoPale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textoPale.Location = new System.Drawing.Point(75, 124);
            this.textoPale.Name = "textoPale";
            this.textoPale.Siguiente = null;
            this.textoPale.Size = new System.Drawing.Size(128, 20);
            this.textoPale.TabIndex = 12;
            this.textoPale.Validating += new System.ComponentModel.CancelEventHandler(this.textoPale_Validating);
            this.textoPale.Validated += new System.EventHandler(this.textoPale_Validated);
            // 
            // tablaCantidades
            // 
            this.tablaCantidades.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tablaCantidades, 2);
            this.tablaCantidades.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tablaCantidades.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tablaCantidades.Controls.Add(this.label3, 0, 0);
            this.tablaCantidades.Controls.Add(this.label7, 1, 0);
            this.tablaCantidades.Controls.Add(this.textoCantidad, 0, 1);
            this.tablaCantidades.Controls.Add(this.textoCantidadPale, 1, 1);
            this.tablaCantidades.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablaCantidades.Location = new System.Drawing.Point(3, 157);
            this.tablaCantidades.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.tablaCantidades.Name = "tablaCantidades";
            this.tablaCantidades.RowCount = 2;
            this.tablaCantidades.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tablaCantidades.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tablaCantidades.Size = new System.Drawing.Size(200, 70);
            this.tablaCantidades.TabIndex = 15;
            this.tablaCantidades.Paint += new System.Windows.Forms.PaintEventHandler(this.tablaCantidades_Paint);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.prompts.SetItem(this.label3, "prompt5");
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Cantidad suelta:";
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.prompts.SetItem(this.label7, "prompt6");
            this.label7.Location = new System.Drawing.Point(103, 10);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Cantidad palé:";
            // 
            // textoCantidad
            // 
            this.textoCantidad.Location = new System.Drawing.Point(3, 26);
            this.textoCantidad.Name = "textoCantidad";
            this.textoCantidad.Siguiente = this.botonAceptar;
            this.textoCantidad.Size = new System.Drawing.Size(94, 20);
            this.textoCantidad.TabIndex = 9;
            this.textoCantidad.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textoCantidad.Validating += new System.ComponentModel.CancelEventHandler(this.textoCantidad_Validating);
            this.textoCantidad.Validated += new System.EventHandler(this.textoCantidad_Validated);
            // 
            // botonAceptar
            // 
            this.botonAceptar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prompts.SetItem(this.botonAceptar, "boton2");
            this.botonAceptar.Location = new System.Drawing.Point(160, 293);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(75, 23);
            this.botonAceptar.TabIndex = 2;
            this.botonAceptar.Text = "Dar cierre";
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            // 
            // textoCantidadPale
            // 
            this.textoCantidadPale.BackColor = System.Drawing.SystemColors.Window;
            this.textoCantidadPale.Location = new System.Drawing.Point(103, 26);
            this.textoCantidadPale.Name = "textoCantidadPale";
            this.textoCantidadPale.ReadOnly = true;
            this.textoCantidadPale.Siguiente = this.botonAceptar;
            this.textoCantidadPale.Size = new System.Drawing.Size(94, 20);
            this.textoCantidadPale.TabIndex = 10;
            this.textoCantidadPale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textoCantidadPale.Validating += new System.ComponentModel.CancelEventHandler(this.textoCantidadPale_Validating);
            this.textoCantidadPale.Validated += new System.EventHandler(this.textoCantidadPale_Validated);
            // 
            // textoCodigoArticulo
            // 
            this.textoCodigoArticulo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textoCodigoArticulo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textoCodigoArticulo.Location = new System.Drawing.Point(75, 3);
            this.textoCodigoArticulo.Name = "textoCodigoArticulo";
            this.textoCodigoArticulo.Siguiente = this.textoLote;
            this.textoCodigoArticulo.Size = new System.Drawing.Size(128, 20);
            this.textoCodigoArticulo.TabIndex = 7;
            this.textoCodigoArticulo.Validating += new System.ComponentModel.CancelEventHandler(this.textoCodigoArticulo_Validating);
            this.textoCodigoArticulo.Validated += new System.EventHandler(this.textoCodigoArticulo_Validated);
            // 
            // textoLote
            // 
            this.textoLote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textoLote.Location = new System.Drawing.Point(75, 71);
            this.textoLote.Name = "textoLote";
            this.textoLote.Siguiente = this.textoCantidad;
            this.textoLote.Size = new System.Drawing.Size(128, 20);
            this.textoLote.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.prompts.SetItem(this.label1, "prompt1");
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Artículo:";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.prompts.SetItem(this.label2, "prompt2");
            this.label2.Location = new System.Drawing.Point(3, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Lote:";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.prompts.SetItem(this.label5, "prompt7");
            this.label5.Location = new System.Drawing.Point(3, 30);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Código:";
            // 
            // etiquetaCodigo
            // 
            this.etiquetaCodigo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.etiquetaCodigo.Location = new System.Drawing.Point(75, 30);
            this.etiquetaCodigo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.etiquetaCodigo.Name = "etiquetaCodigo";
            this.etiquetaCodigo.Size = new System.Drawing.Size(128, 13);
            this.etiquetaCodigo.TabIndex = 17;
            this.etiquetaCodigo.Paint += new System.Windows.Forms.PaintEventHandler(this.etiqueta_Paint);
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label8.AutoSize = true;
            this.prompts.SetItem(this.label8, "prompt8");
            this.label8.Location = new System.Drawing.Point(3, 51);
            this.label8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(66, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "Descripción:";
            // 
            // etiquetaDescripcion
            // 
            this.etiquetaDescripcion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.etiquetaDescripcion.Location = new System.Drawing.Point(75, 51);
            this.etiquetaDescripcion.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.etiquetaDescripcion.Name = "etiquetaDescripcion";
            this.etiquetaDescripcion.Size = new System.Drawing.Size(128, 13);
            this.etiquetaDescripcion.TabIndex = 19;
            this.etiquetaDescripcion.Paint += new System.Windows.Forms.PaintEventHandler(this.etiqueta_Paint);
            // 
            // botonEliminarCierre
            // 
            this.botonEliminarCierre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prompts.SetItem(this.botonEliminarCierre, "boton1");
            this.botonEliminarCierre.Location = new System.Drawing.Point(79, 293);
            this.botonEliminarCierre.Name = "botonEliminarCierre";
            this.botonEliminarCierre.Size = new System.Drawing.Size(75, 23);
            this.botonEliminarCierre.TabIndex = 3;
            this.botonEliminarCierre.Text = "Eliminar";
            this.botonEliminarCierre.Click += new System.EventHandler(this.botonEliminarCierre_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            // 
            // prompts
            // 
            this.prompts.Formato = "PDA_ENT_FAB2";
            // 
            // FormularioEntradaFabricacion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.botonEliminarCierre);
            this.Controls.Add(this.botonAceptar);
            this.prompts.SetItem(this, "prompt90");
            this.Name = "FormularioEntradaFabricacion";
            this.Text = "Entradas de fabricación";
            this.Activated += new System.EventHandler(this.FormularioEntradaFabricacion_Activated);
            this.Controls.SetChildIndex(this.botonAceptar, 0);
            this.Controls.SetChildIndex(this.botonEliminarCierre, 0);
            this.Controls.SetChildIndex(this.marco1, 0);
            this.marco1.ResumeLayout(false);
            this.marco2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tablaCantidades.ResumeLayout(false);
            this.tablaCantidades.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer fields. textoPale is replaced at run time by textoPale_Validated, so code must
        /// reach it through this field and not keep an earlier reference to it.
        /// </summary>
        private Dalrazo.Windows.Forms.Marco marco2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Dalrazo.Windows.Forms.Boton botonAceptar;
        private Dalrazo.Windows.Forms.CuadroTexto textoLote;
        private Dalrazo.Windows.Forms.CuadroTexto textoCantidad;
        private Dalrazo.Windows.Forms.CuadroTexto textoCantidadPale;
        private System.Windows.Forms.Label label4;
        private Dalrazo.Windows.Forms.CuadroTexto textoPale;
        private System.Windows.Forms.Label etiquetaTituloTipoYNumeroOrden;
        private System.Windows.Forms.Label etiquetaTipoYNumeroOrden;
        private System.Windows.Forms.TableLayoutPanel tablaCantidades;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label7;
        private Dalrazo.Windows.Forms.Boton botonEliminarCierre;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Dalrazo.Rf.Componentes.CuadroTextoEANUCC128 textoCodigoArticulo;
        private Prompts prompts;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label etiquetaCodigo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label etiquetaDescripcion;

        #endregion
    }
}
