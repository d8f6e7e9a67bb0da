namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// One reading to store against its order: loose quantity, and a pallet with its count. The
    /// article and lot have already been looked up by whoever builds it, and are not kept.
    /// </summary>
    public class Lectura
    {
        public Lectura(Articulo articulo, Lote lote, string pale, decimal cantidad, decimal cantidadPale, OF orden)
        {
            this.Pale = pale;
            this.Cantidad = cantidad;
            this.CantidadPale = cantidadPale;
            this.Orden = orden;
        }

        public string Pale { get; private set; }
        public decimal Cantidad { get; private set; }
        public decimal CantidadPale { get; private set; }
        public OF Orden { get; private set; }
    }
}
