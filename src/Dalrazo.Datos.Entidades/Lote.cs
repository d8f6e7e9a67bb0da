/*
 * A lot, known only by its code, built through Crear because its constructor is private.
 */
namespace Dalrazo.Datos.Entidades
{
    public class Lote
    {
        private Lote(string codigo)
        {
            this.Codigo = codigo;
        }

        public string Codigo { get; private set; }

        public static Lote Crear(string codigo)
        {
            return new Lote(codigo);
        }
    }
}
