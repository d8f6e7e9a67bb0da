using System.Linq;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Datos
{
    public static class UtilidadesParametroDalrazo
    {
        /// <summary>
        /// The company's parameter of that name; throws when the company doesn't have it.
        /// </summary>
        public static ParametroDalrazo ObtenerParametroDalrazo(IContexto contexto, string nombre, IEmpresa empresa)
        {
            return contexto.Consultar("SELECT valor FROM erp.parametros WHERE empgrupo_cod = @p0 AND emp_cod = @p1 AND nombre = @p2",
                r => new ParametroDalrazo(r["valor"] as string), empresa.Grupo.Codigo, empresa.Codigo, nombre).Single();
        }
    }

    public static class UtilidadesArticulo
    {
        /// <summary>
        /// The group's article with that code; throws when there is none.
        /// </summary>
        public static Articulo ObtenerArticulo(IContexto contexto, Grupo grupo, string codigo)
        {
            return contexto.Consultar("SELECT codigo, descripcion FROM erp.articulos WHERE empgrupo_cod = @p0 AND codigo = @p1",
                r => new Articulo(r["codigo"] as string, r["descripcion"] as string), grupo.Codigo, codigo).Single();
        }

        /// <summary>
        /// The group's article whose equivalent code under the coding codificacion is codigo; throws when there is none.
        /// </summary>
        public static Articulo ObtenerArticulo(IContexto contexto, Grupo grupo, string codigo, string codificacion)
        {
            return contexto.Consultar("SELECT a.codigo, a.descripcion FROM erp.articulos a JOIN erp.articulos_equivalentes e"
                + " ON e.empgrupo_cod = a.empgrupo_cod AND e.articulo = a.codigo"
                + " WHERE a.empgrupo_cod = @p0 AND e.codificacion = @p1 AND e.codigo_equivalente = @p2",
                r => new Articulo(r["codigo"] as string, r["descripcion"] as string), grupo.Codigo, codificacion, codigo).Single();
        }
    }
}
