/*
 * Wraps one open Npgsql connection for plain queries and for the package wrappers, and neither
 * opens nor closes that connection itself. Contexto builds one Cs_accspy_pkg and one Gpof_pkg over
 * itself. Both reach the database through Llamar, which turns a function name and its arguments
 * into a SELECT that Consultar runs with numbered parameters. Every result is read in full into a
 * list before the reader and command are disposed, so a caller never holds an open reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Npgsql;

namespace Dalrazo.Datos
{
    public interface IContexto
    {
        Cs_accspy_pkg Cs_accspy_pkg { get; }
        Gpof_pkg Gpof_pkg { get; }

        /// <summary>
        /// Runs sql with its values as parameters @p0, @p1... and returns every row read.
        /// </summary>
        IList<T> Consultar<T>(string sql, Func<IDataRecord, T> leer, params object[] valores);
    }

    public class Contexto : IContexto
    {
        private readonly NpgsqlConnection conexion;

        public Contexto(NpgsqlConnection conexion)
        {
            this.conexion = conexion;
            this.Cs_accspy_pkg = new Cs_accspy_pkg(this);
            this.Gpof_pkg = new Gpof_pkg(this);
        }

        public Cs_accspy_pkg Cs_accspy_pkg { get; private set; }
        public Gpof_pkg Gpof_pkg { get; private set; }

        public IList<T> Consultar<T>(string sql, Func<IDataRecord, T> leer, params object[] valores)
        {
            using (NpgsqlCommand comando = new NpgsqlCommand(sql, this.conexion))
            {
                // Value i is bound as parameter p{i}, which matches @p{i} in the SQL. A null value
                // is sent as DBNull so that it binds as SQL NULL.
                for (int i = 0; i < valores.Length; i++)
                    comando.Parameters.AddWithValue("p" + i, valores[i] ?? DBNull.Value);
                List<T> filas = new List<T>();
                using (NpgsqlDataReader lector = comando.ExecuteReader())
                    while (lector.Read())
                        filas.Add(leer(lector));
                return filas;
            }
        }

        /// <summary>
        /// Calls a function of one of the database's packages with its arguments as parameters.
        /// </summary>
        internal IList<T> Llamar<T>(string funcion, Func<IDataRecord, T> leer, params object[] valores)
        {
            // Example: with three values the text is "@p0, @p1, @p2", so the SQL becomes SELECT *
            // FROM funcion(@p0, @p1, @p2).
            string argumentos = String.Join(", ", valores.Select((valor, i) => "@p" + i));
            return this.Consultar(String.Format("SELECT * FROM {0}({1})", funcion, argumentos), leer, valores);
        }
    }
}
