/*
 * End-to-end checks of the RF entry screen, each driving a Pantalla the way an operator would.
 * Scans go into named fields, and queued Respuestas answer the dialogs in the order they come up.
 * Each test then reads field texts, the focused field, the shown Mensajes and Ventanas, and the
 * stored loose quantity and pallets per order. Where a test needs earlier reads, it seeds them
 * through Conector before scanning, and the using block disposes each Pantalla at the end.
 */
using System.Linq;
using Xunit;

namespace EntradaFabricacion.Tests
{
    /// <summary>
    /// The screen's jobs, one test each, as a person with an RF scanner does them ('¬' is the group separator).
    /// </summary>
    public class PruebasTrabajos
    {
        /// <summary>
        /// Item labels for A1 and A2: key 01 with a 14-digit code, then a lot under key 10.
        /// </summary>
        private const string EtiquetaA1 = "010841000000001610L0001";
        private const string EtiquetaA2 = "010841000000002310L0002";
        /// <summary>
        /// A1's logistic label carries a count of 12 under key 37; Sscc1 is a pallet code under key
        /// 00.
        /// </summary>
        private const string EtiquetaLogisticaA1 = "02084100000000163712¬10L0001";
        private const string Sscc1 = "00084100000000000016";

        [Fact]
        public void Inicio_MuestraCamposEnBlancoConElFocoEnElArticulo()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // The article box must be set to read EAN/UCC-128 labels, and the quantity starts
                // at 0 rather than empty.
                Assert.True(pantalla.Campo<Dalrazo.Rf.Componentes.CuadroTextoEANUCC128>("textoCodigoArticulo").NormaEANUCC128);
                Assert.Equal("", pantalla.Texto("textoCodigoArticulo"));
                Assert.Equal("", pantalla.Texto("etiquetaTipoYNumeroOrden"));
                Assert.Equal("0", pantalla.Texto("textoCantidad"));
                Assert.Equal("textoCodigoArticulo", pantalla.Enfocado());
            }
        }

        [Fact]
        public void EtiquetaDeArticulo_ResuelveArticuloYOrdenYSumaUno()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // Four loose units already sit on FAB/1001, so the scan shows 4 plus the label's 1
                // as 5 and moves on to the quantity.
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1001, 4, null, 0));
                pantalla.Escanear("textoCodigoArticulo", EtiquetaA1);

                Assert.Equal("A1", pantalla.Texto("etiquetaCodigo"));
                Assert.Equal("Tomate frito 400 g", pantalla.Texto("etiquetaDescripcion"));
                Assert.Equal("FAB/1001", pantalla.Texto("etiquetaTipoYNumeroOrden"));
                Assert.Equal("L0001", pantalla.Texto("textoLote"));
                Assert.Equal("5", pantalla.Texto("textoCantidad"));
                Assert.Equal("textoCantidad", pantalla.Enfocado());
                Assert.Empty(pantalla.Mensajes);
            }
        }
    
        [Fact]
        public void EtiquetaSinArticuloOSinOrden_AvisaYLimpiaLaLectura()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // The first label's item is unknown and the second's item has no order; the
                // messages come in that order, and nothing from either read stays on screen.
                pantalla.Escanear("textoCodigoArticulo", "0108410000000047");
                pantalla.Escanear("textoCodigoArticulo", "010841000000003010L0001");

                Assert.Equal(new[] { "El artículo no existe", "El artículo leído no está asociado a ninguna OF." }, pantalla.Mensajes);
                Assert.Equal("", pantalla.Texto("etiquetaCodigo"));
                Assert.Equal("", pantalla.Texto("textoLote"));
                Assert.Equal("textoCodigoArticulo", pantalla.Enfocado());
            }
        }

        [Fact]
        public void VariasOrdenes_SeEligeEnElDialogoYCancelarMantieneLaAnterior()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // Answers are queued before the scans that ask for them: the first picks FAB/1003
                // in the order dialog, and the second cancels it, which must leave FAB/1003 in
                // place.
                pantalla.Respuestas.Enqueue("FAB/1003");
                pantalla.Respuestas.Enqueue("Cancelar");
                pantalla.Escanear("textoCodigoArticulo", EtiquetaA2);
                Assert.Equal("FAB/1003", pantalla.Texto("etiquetaTipoYNumeroOrden"));

                pantalla.Escanear("textoCodigoArticulo", EtiquetaA2);
                Assert.Equal("FAB/1003", pantalla.Texto("etiquetaTipoYNumeroOrden"));
                Assert.Contains("Órdenes de fabricación", pantalla.Ventanas);
            }
        }

        [Fact]
        public void CantidadSuelta_GuardaElTotalDeLaOrden()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1001, 4, null, 0));
                pantalla.Escanear("textoCodigoArticulo", EtiquetaA1);
                // A non-number is refused, focus stays in the quantity box, and the seeded 4 is
                // untouched.
                pantalla.Escanear("textoCantidad", "abc");
                Assert.Equal(new[] { "No es una cantidad válida" }, pantalla.Mensajes);
                Assert.Equal("textoCantidad", pantalla.Enfocado());
                Assert.Equal(4m, pantalla.Suelto("FAB", 1001));

                // 12 replaces the stored total rather than adding to it, and a saved quantity
                // clears the screen for the next article.
                pantalla.Escanear("textoCantidad", "12");
                Assert.Equal(12m, pantalla.Suelto("FAB", 1001));
                Assert.Equal("", pantalla.Texto("textoCodigoArticulo"));
                Assert.Equal("", pantalla.Texto("etiquetaTipoYNumeroOrden"));

                // The screen is empty at this point, so cancelling the dialog leaves no order, and
                // the 7 is not stored.
                pantalla.Respuestas.Enqueue("Cancelar");
                pantalla.Escanear("textoCodigoArticulo", EtiquetaA2);
                pantalla.Escanear("textoCantidad", "7");
                Assert.Equal("No hay ninguna OF seleccionada. La lectura no se ha guardado.", pantalla.Mensajes.Last());
                Assert.Null(pantalla.Suelto("FAB", 1002));
            }
        }

        [Fact]
        public void Pale_EtiquetaLogisticaYPaleGuardanElPaleConSuCantidad()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // A pallet code read into the article box keeps focus there, even when read twice.
                pantalla.Escanear("textoCodigoArticulo", Sscc1);
                pantalla.Escanear("textoCodigoArticulo", Sscc1);
                Assert.Equal("textoCodigoArticulo", pantalla.Enfocado());

                // The logistic label fills the pallet count and moves focus to the pallet box.
                pantalla.Escanear("textoCodigoArticulo", EtiquetaLogisticaA1);
                Assert.Equal("12", pantalla.Texto("textoCantidadPale"));
                Assert.Equal("textoPale", pantalla.Enfocado());
                pantalla.Escanear("textoPale", Sscc1);
                Assert.Equal("textoCantidadPale", pantalla.Enfocado());
                // Confirming the count saves the pallet as its 18-digit code with =12.
                pantalla.Escanear("textoCantidadPale", pantalla.Texto("textoCantidadPale"));

                Assert.Equal(new[] { "084100000000000016=12" }, pantalla.Pales("FAB", 1001));
                Assert.Empty(pantalla.Mensajes);

                // A second pallet code again sends focus to the count.
                pantalla.Escanear("textoPale", "00084100000000000023");
                Assert.Equal("textoCantidadPale", pantalla.Enfocado());
            }
        }

        [Fact]
        public void Pale_EtiquetaLogisticaSinPaleMantieneElFocoEnElPale()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // An empty pallet keeps focus on the pallet box and saves nothing.
                pantalla.Escanear("textoCodigoArticulo", EtiquetaLogisticaA1);
                pantalla.Escanear("textoPale", "");
                Assert.Equal("textoPale", pantalla.Enfocado());
                Assert.Empty(pantalla.Pales("FAB", 1001));
            }
        }

        [Fact]
        public void PaleRepetido_SeAnulaEnEsteCierreYSeAvisaSiEsDeOtro()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // Pallet 016 is on the open FAB/1001, and pallet 023 is on FAB/1002, which
                // REALIZA_CIERRE closes.
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1001, 0, "084100000000000016", 12));
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1002, 0, "084100000000000023", 8));
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.REALIZA_CIERRE("1", "1", "FAB", 1002, "A2", 8));
                // The queued Sí accepts annulling the repeat of pallet 016, which empties
                // FAB/1001's pallets and clears the article box.
                pantalla.Respuestas.Enqueue("Sí");

                pantalla.Escanear("textoCodigoArticulo", Sscc1);
                pantalla.Escanear("textoCodigoArticulo", EtiquetaLogisticaA1);
                Assert.Empty(pantalla.Pales("FAB", 1001));
                Assert.Equal("", pantalla.Texto("textoCodigoArticulo"));

                // The closed pallet only gets a notice, and the logistic read is dropped with the
                // pallet count reset to 0.
                pantalla.Escanear("textoCodigoArticulo", "00084100000000000023");
                pantalla.Escanear("textoCodigoArticulo", EtiquetaLogisticaA1);
                Assert.Equal(new[] { "El palé ya ha sido leído en este cierre, ¿desea anularlo?", "El palé ya ha sido leído en otro cierre." }, pantalla.Mensajes);
                Assert.Equal("", pantalla.Texto("etiquetaCodigo"));
                Assert.Equal(new object[] { "", "0", "textoCodigoArticulo" },
                    new object[] { pantalla.Texto("textoCodigoArticulo"), pantalla.Texto("textoCantidadPale"), pantalla.Enfocado() });
            }
        }

        [Fact]
        public void DarCierre_CierraCadaOrdenConSuTotalYAvisaDeLaQueFalla()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // FAB/1001 gets two loose calls of 5 and pallets of 20 and 10; 1002 has nothing,
                // and 999 holds 4.
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1001, 5, "084100000000000016", 20));
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1001, 5, "084100000000000023", 10));
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1002, 0, null, 0));
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 999, 4, null, 0));
                pantalla.Escanear("textoCodigoArticulo", EtiquetaA1);

                pantalla.Pulsar("botonAceptar");

                // Only 1001 is closed. The 35 matches a loose total of 5 plus pallets of 20 and
                // 10, in line with loose quantities being stored as totals, and the empty 1002
                // gives no row.
                Assert.Equal(new[] { "FAB/1001 A1 35" }, pantalla.Conector.Ejecutar(c => c.Consultar(
                    "SELECT gpoftip_cod || '/' || n_orden || ' ' || gaart_cod || ' ' || cantidad FROM erp.cierres", r => r.GetString(0))));
                // After closing, the loose total is gone and each pallet of 1001 is marked as
                // closed.
                Assert.Null(pantalla.Suelto("FAB", 1001));
                Assert.All(pantalla.Pales("FAB", 1001), p => Assert.EndsWith("cerrado", p));
                // FAB/999 fails: its 4 stays and one error message names it.
                Assert.Equal(4m, pantalla.Suelto("FAB", 999));
                Assert.StartsWith("Se ha producido un error al cerrar la OF FAB/999 y cantidad 4", Assert.Single(pantalla.Mensajes));
                Assert.Contains("Realizando cierre", pantalla.Ventanas);
                Assert.Equal("", pantalla.Texto("textoCodigoArticulo"));
            }
        }

        [Fact]
        public void DarCierre_SinLecturasAvisa()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // With nothing read, pressing accept only warns.
                pantalla.Pulsar("botonAceptar");
                Assert.Equal(new[] { "No se ha iniciado ningún cierre." }, pantalla.Mensajes);
            }
        }

        [Fact]
        public void Eliminar_PreguntaYSoloConSiBorraLasLecturas()
        {
            using (Pantalla pantalla = new Pantalla())
            {
                // Three orders have reads: 1001 with loose units and a pallet, 1002 loose only,
                // and 1003 only a pallet inserted straight into the table, which still counts
                // toward the 3.
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1001, 5, "084100000000000016", 20));
                pantalla.Conector.Ejecutar(c => c.Cs_accspy_pkg.ACUMULAR_LEIDO(null, "1", "1", "FAB", 1002, 3, null, 0));
                pantalla.Conector.Ejecutar(c => c.Consultar("INSERT INTO erp.pales_leidos VALUES ('1', '1', 'FAB', 1003, '084100000000000030', 6, NULL)", r => 0));
                pantalla.Respuestas.Enqueue("No");
                pantalla.Respuestas.Enqueue("Sí");

                // No keeps every read; Sí then deletes the loose and pallet reads of all three
                // orders.
                pantalla.Pulsar("botonEliminarCierre");
                Assert.Equal(5m, pantalla.Suelto("FAB", 1001));

                pantalla.Pulsar("botonEliminarCierre");
                Assert.Equal(new[] { "Tiene 3 cierres en curso. ¿Desea eliminarlos?", "Tiene 3 cierres en curso. ¿Desea eliminarlos?" }, pantalla.Mensajes);
                Assert.Null(pantalla.Suelto("FAB", 1001));
                Assert.Null(pantalla.Suelto("FAB", 1002));
                Assert.Empty(pantalla.Pales("FAB", 1001));
                Assert.Empty(pantalla.Pales("FAB", 1003));
            }
        }
    }
}
