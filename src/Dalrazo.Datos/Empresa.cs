/*
 * A company is identified by its group's code together with its own code. The queries in this
 * program pass both values, the group first, to pick out the company's rows.
 */
namespace Dalrazo.Datos
{
    public interface IEmpresa
    {
        Grupo Grupo { get; }
        string Codigo { get; }
    }

    public class Empresa : IEmpresa
    {
        public Empresa(Grupo grupo, string codigo)
        {
            this.Grupo = grupo;
            this.Codigo = codigo;
        }

        public Grupo Grupo { get; private set; }
        public string Codigo { get; private set; }
    }

    public class Grupo
    {
        public Grupo(string codigo)
        {
            this.Codigo = codigo;
        }

        public string Codigo { get; private set; }
    }
}
