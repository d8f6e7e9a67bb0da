using System;
using Npgsql;

namespace Dalrazo.Datos
{
    public interface IConector
    {
        T Ejecutar<T>(Func<IContexto, T> funcion);
        void Ejecutar(Action<IContexto> accion);
    }

    /// <summary>
    /// Runs each call on its own open connection, so it may be called from any thread.
    /// </summary>
    public class Conector : IConector
    {
        private readonly string cadenaConexion;

        public Conector(string cadenaConexion)
        {
            this.cadenaConexion = cadenaConexion;
        }

        public T Ejecutar<T>(Func<IContexto, T> funcion)
        {
            using (NpgsqlConnection conexion = new NpgsqlConnection(this.cadenaConexion))
            {
                conexion.Open();
                return funcion(new Contexto(conexion));
            }
        }

        public void Ejecutar(Action<IContexto> accion)
        {
            this.Ejecutar<object>(contexto => { accion(contexto); return null; });
        }
    }
}
