/*
 * One configuration parameter's text value, fixed when it is constructed.
 */
namespace Dalrazo.Datos.Entidades
{
    public class ParametroDalrazo
    {
        public ParametroDalrazo(string valor)
        {
            this.Valor = valor;
        }

        public string Valor { get; private set; }
    }
}
