/*
 * An article of the ERP: its code and description, set once by the constructor and read-only
 * afterwards.
 */
namespace Dalrazo.Datos.Entidades
{
    public class Articulo
    {
        public Articulo(string codigo, string descripcion)
        {
            this.Codigo = codigo;
            this.Descripcion = descripcion;
        }

        public string Codigo { get; private set; }
        public string Descripcion { get; private set; }
    }
}
