/*
 * Unit checks for the label rules under the screen. The label splitter turns text into keyed
 * values or returns null. The reading object fills its fields from each label assigned to its code
 * property and keeps some values across reads. The scanner box validates on Enter before it moves
 * focus.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalrazo.Rf.Componentes;
using Dalrazo.Rf.EntradaFabricacionB;
using Dalrazo.Windows.Forms;
using Xunit;

namespace EntradaFabricacion.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: splitting labels, reading them into the reading in
    /// progress, and the scanner box's Enter.
    /// </summary>
    public class PruebasReglas
    {
        [Fact]
        public void Etiqueta_SeParteEnSusIdentificadores()
        {
            // The 02 value ends after 14 digits with no separator, so 37 starts right after it.
            // The 37 value runs up to the \x1d separator and comes back as the number 12, while
            // the other values stay text.
            IdentificadorAplicacion[] identificadores = EANUCC128.ObtenerIdentificadores("0208410000000016" + "3712\x1d" + "10L-0001");

            Assert.Equal(new[] { "02", "37", "10" }, identificadores.Select(i => i.Clave));
            Assert.Equal(new object[] { "08410000000016", 12, "L-0001" }, identificadores.Select(i => i.Valor));
        }

        /// <summary>
        /// Each case must be refused as a whole: empty text, key 99, a 13-digit value after 01, the
        /// same value ending in a letter, a 37 with nothing before its separator, and a lot of 21
        /// characters.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("9908410000000016")]
        [InlineData("010841000000001")]
        [InlineData("010841000000001A")]
        [InlineData("37\x1d" + "10L1")]
        [InlineData("10L12345678901234567890")]
        public void Etiqueta_QueNoSePuedePartirDaNull(string codigo)
        {
            Assert.Null(EANUCC128.ObtenerIdentificadores(codigo));
        }

        [Fact]
        public void LecturaPresentacion_LeeCadaTipoDeEtiqueta()
        {
            FormularioEntradaFabricacion.LecturaPresentacion lectura =
                new FormularioEntradaFabricacion.LecturaPresentacion(null, new FormularioEntradaFabricacion(), null, true);

            // An item label fills code, lot and a quantity of 1, and is not marked as a pallet
            // label.
            lectura.CodigoArticulo = "010841000000001610L1";
            Assert.Equal(new object[] { "08410000000016", "L1", 1m, false }, new object[] { lectura.CodigoArticulo, lectura.Lote, lectura.Cantidad, lectura.EsEtiquetaPale });

            // A 37 label of 12 followed by one of 8 adds up to a pallet quantity of 20; the lot L2
            // stays because the second label carries none.
            lectura.CodigoArticulo = "02084100000000163712¬10L2";
            lectura.CodigoArticulo = "0208410000000016378";
            Assert.Equal(new object[] { "08410000000016", "L2", 1m, 20m, true }, new object[] { lectura.CodigoArticulo, lectura.Lote, lectura.Cantidad, lectura.CantidadPale, lectura.EsEtiquetaPale });

            // A pallet code clears the item code and keeps the 18 digits after the 00 key.
            lectura.CodigoArticulo = "00084100000000000016";
            Assert.Equal(new object[] { null, "084100000000000016" }, new object[] { lectura.CodigoArticulo, lectura.Pale });

            // Text that is not a label clears code and lot but keeps the pallet and both
            // quantities.
            lectura.CodigoArticulo = "NO ES UNA ETIQUETA";
            Assert.Equal(new object[] { null, null, "084100000000000016", 1m, 20m },
                new object[] { lectura.CodigoArticulo, lectura.Lote, lectura.Pale, lectura.Cantidad, lectura.CantidadPale });
        }

        [Fact]
        public void CuadroTexto_EnterValidaUnaVezYPasaAlSiguienteSalvoSiSeCancela()
        {
            using (Form formulario = new Form())
            {
                CuadroTexto cuadro = new CuadroTexto();
                TextBox siguiente = new TextBox();
                formulario.Controls.Add(cuadro);
                formulario.Controls.Add(siguiente);
                // The form is shown so that Focus works and ActiveControl reports where focus is.
                formulario.Show();
                cuadro.Focus();
                int validaciones = 0;
                bool cancelar = true;
                cuadro.Validating += (object sender, CancelEventArgs e) => { validaciones++; e.Cancel = cancelar; };
                cuadro.Validated += delegate { cuadro.Siguiente = siguiente; };
                // OnKeyDown is not public, so Enter is sent through reflection.
                MethodInfo alPulsar = typeof(CuadroTexto).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);

                alPulsar.Invoke(cuadro, new object[] { new KeyEventArgs(Keys.Enter) });
                Assert.Equal(cuadro, formulario.ActiveControl);

                // Once validation passes, the Validated handler sets Siguiente and focus lands on
                // it; the count of 2 shows each Enter validated once.
                cancelar = false;
                alPulsar.Invoke(cuadro, new object[] { new KeyEventArgs(Keys.Enter) });
                Assert.Equal(siguiente, formulario.ActiveControl);
                Assert.Equal(2, validaciones);
            }
        }
    }
}
