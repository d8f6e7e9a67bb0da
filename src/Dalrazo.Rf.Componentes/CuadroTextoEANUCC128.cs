using Dalrazo.Windows.Forms;

namespace Dalrazo.Rf.Componentes
{
    /// <summary>
    /// A scanner box that, under NormaEANUCC128, reads GS1-128 labels. The scanner types '¬' for
    /// the group separator.
    /// </summary>
    public class CuadroTextoEANUCC128 : CuadroTexto
    {
        public bool NormaEANUCC128 { get; set; }

        public IdentificadorAplicacion[] ObtenerIdentificadores()
        {
            return EANUCC128.ObtenerIdentificadores(this.Text.Replace('¬', EANUCC128.SeparadorGrupo));
        }
    }
}
