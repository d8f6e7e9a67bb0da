namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// A production order of the company given. Two orders are equal when their type and number are.
    /// </summary>
    public class OF
    {
        public OF(IEmpresa empresa, string tipo, int numero, Articulo articulo)
        {
            this.Tipo = tipo;
            this.Numero = numero;
            this.Articulo = articulo;
        }

        public string Tipo { get; private set; }
        public int Numero { get; private set; }
        public Articulo Articulo { get; private set; }

        public override bool Equals(object obj)
        {
            OF otra = obj as OF;
            return otra != null && otra.Tipo == this.Tipo && otra.Numero == this.Numero;
        }

        public override int GetHashCode()
        {
            return (this.Tipo ?? "").GetHashCode() ^ this.Numero;
        }
    }
}
