using System.Collections.Generic;
using System.Linq;

namespace Dalrazo.Rf.Componentes
{
    /// <summary>
    /// One field of a GS1-128 label: its application identifier and its value.
    /// </summary>
    public class IdentificadorAplicacion
    {
        public IdentificadorAplicacion(string clave, object valor)
        {
            this.Clave = clave;
            this.Valor = valor;
        }

        public string Clave { get; private set; }
        public object Valor { get; private set; }
    }

    /// <summary>
    /// Splits GS1-128 (EAN/UCC-128) labels into their application identifiers.
    /// </summary>
    public static class EANUCC128
    {
        public const char SeparadorGrupo = '\x1d';

        private class Definicion
        {
            public int Longitud;
            public bool Fija;
            public bool Numerica;
        }

        private static readonly Dictionary<string, Definicion> definiciones = new Dictionary<string, Definicion>
            {
                { "00", new Definicion { Longitud = 18, Fija = true, Numerica = true } },
                { "01", new Definicion { Longitud = 14, Fija = true, Numerica = true } },
                { "02", new Definicion { Longitud = 14, Fija = true, Numerica = true } },
                { "10", new Definicion { Longitud = 20, Fija = false, Numerica = false } },
                { "37", new Definicion { Longitud = 8, Fija = false, Numerica = true } }
            };

        /// <summary>
        /// The identifiers of one label, or null when it can't be split: empty, an identifier not
        /// known, a fixed field cut short, a variable one empty or too long, or a non-digit where
        /// digits belong. A group separator ends a variable field. The value of 37 is an int, the
        /// others are strings.
        /// </summary>
        public static IdentificadorAplicacion[] ObtenerIdentificadores(string codigo)
        {
            if (string.IsNullOrEmpty(codigo))
                return null;

            List<IdentificadorAplicacion> identificadores = new List<IdentificadorAplicacion>();
            int posicion = 0;
            while (posicion < codigo.Length)
            {
                if (codigo[posicion] == SeparadorGrupo)
                {
                    posicion++;
                    continue;
                }
                string clave = codigo.Substring(posicion, System.Math.Min(2, codigo.Length - posicion));
                Definicion definicion;
                if (!definiciones.TryGetValue(clave, out definicion))
                    return null;
                posicion += 2;

                int longitud;
                if (definicion.Fija)
                    longitud = definicion.Longitud;
                else
                {
                    int fin = codigo.IndexOf(SeparadorGrupo, posicion);
                    longitud = (fin < 0 ? codigo.Length : fin) - posicion;
                    if (longitud == 0 || longitud > definicion.Longitud)
                        return null;
                }
                if (posicion + longitud > codigo.Length)
                    return null;
                string valor = codigo.Substring(posicion, longitud);
                posicion += longitud;
                if (definicion.Numerica && !valor.All(char.IsDigit))
                    return null;

                identificadores.Add(new IdentificadorAplicacion(clave, clave == "37" ? (object)int.Parse(valor) : valor));
            }
            return identificadores.ToArray();
        }
    }
}
