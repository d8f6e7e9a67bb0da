namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// One reading to store against its order: loose quantity, and a pallet with its count.
    /// </summary>
    public class Lectura
    {
        public Lectura(Articulo articulo, Lote lote, string pale, decimal cantidad, decimal cantidadPale, OF orden)
        {
            this.Articulo = articulo;
            this.Lote = lote;
            this.Pale = pale;
            this.Cantidad = cantidad;
            this.CantidadPale = cantidadPale;
            this.Orden = orden;
        }

        public Articulo Articulo { get; private set; }
        public Lote Lote { get; private set; }
        public string Pale { get; private set; }
        public decimal Cantidad { get; private set; }
        public decimal CantidadPale { get; private set; }
        public OF Orden { get; private set; }
    }
}
