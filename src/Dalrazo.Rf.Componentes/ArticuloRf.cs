using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Rf.Componentes
{
    public static class ArticuloRf
    {
        /// <summary>
        /// The article for a code as the scanner read it, whose equivalent under codificacion it is.
        /// </summary>
        public static Articulo ObtenerEAN13(IContexto contexto, Grupo grupo, string codigo, string codificacion)
        {
            return UtilidadesArticulo.ObtenerArticulo(contexto, grupo, codigo, codificacion);
        }
    }
}
