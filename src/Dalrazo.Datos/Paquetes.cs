/*
 * Maps functions of two database packages onto C# methods that call them through Contexto.Llamar.
 * Each method passes its arguments positionally, in the order it declares them. Functions that
 * return rows are read by column name into the Fila classes with as-casts, so a NULL, or a value
 * of another CLR type, becomes null instead of throwing. Functions whose result is ignored are
 * mapped with a reader that returns 0; their rows are still read and then dropped. Functions that
 * return one value take the only row with Single, which throws on zero rows or on several.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrazo.Datos
{
    /// <summary>
    /// The ERP database's package CS_ACCSPY_PKG: readings of production output and their closing.
    /// </summary>
    public class Cs_accspy_pkg
    {
        private readonly Contexto contexto;

        internal Cs_accspy_pkg(Contexto contexto)
        {
            this.contexto = contexto;
        }

        public IList<FilaLeido> DAME_LEIDO(string p)
        {
            return this.contexto.Llamar("CS_ACCSPY_PKG.DAME_LEIDO", r => new FilaLeido
                {
                    EMPGRUPO_COD = r["EMPGRUPO_COD"] as string,
                    EMP_COD = r["EMP_COD"] as string,
                    GPOFTIP_COD = r["GPOFTIP_COD"] as string,
                    N_ORDEN = r["N_ORDEN"] as int?,
                    CANTIDAD = r["CANTIDAD"] as decimal?
                }, p);
        }

        public IList<FilaPaleLeido> DAME_PALES_LEIDOS_OPC(string p, string opcion, string grupo, string empresa, string tipo, int? numero)
        {
            return this.contexto.Llamar("CS_ACCSPY_PKG.DAME_PALES_LEIDOS_OPC", r => new FilaPaleLeido
                {
                    GPOFTIP_COD = r["GPOFTIP_COD"] as string,
                    N_ORDEN = r["N_ORDEN"] as int?,
                    SSCC = r["SSCC"] as string,
                    CANTIDAD = r["CANTIDAD"] as decimal?,
                    F_CIER = r["F_CIER"] as DateTime?
                }, p, opcion, grupo, empresa, tipo, numero);
        }

        public void ACUMULAR_LEIDO(string p, string grupo, string empresa, string tipo, int? numero, decimal cantidad, string pale, decimal cantidadPale)
        {
            // Arguments reach the function by position, so reordering the parameters here changes
            // which function argument receives which value.
            this.contexto.Llamar("CS_ACCSPY_PKG.ACUMULAR_LEIDO", r => 0, p, grupo, empresa, tipo, numero, cantidad, pale, cantidadPale);
        }

        public void ANULAR_PALE_LEIDO(string p, string grupo, string empresa, string tipo, int? numero, string pale)
        {
            this.contexto.Llamar("CS_ACCSPY_PKG.ANULAR_PALE_LEIDO", r => 0, p, grupo, empresa, tipo, numero, pale);
        }

        public string DIME_SI_PALE_LEIDO_SN(string pale)
        {
            // GetString(0) throws when the single value is NULL, unlike the as-casts the other
            // methods use.
            return this.contexto.Llamar("CS_ACCSPY_PKG.DIME_SI_PALE_LEIDO_SN", r => r.GetString(0), pale).Single();
        }

        public void BORRAR_TODO_LEIDO(string p, string grupo, string empresa, string tipo, int? numero)
        {
            this.contexto.Llamar("CS_ACCSPY_PKG.BORRAR_TODO_LEIDO", r => 0, p, grupo, empresa, tipo, numero);
        }

        public void REALIZA_CIERRE(string grupo, string empresa, string tipo, int? numero, string articulo, decimal cantidad)
        {
            this.contexto.Llamar("CS_ACCSPY_PKG.REALIZA_CIERRE", r => 0, grupo, empresa, tipo, numero, articulo, cantidad);
        }

        public IList<FilaOF> DAME_OF(string grupo, string empresa, string articulo)
        {
            return this.contexto.Llamar("CS_ACCSPY_PKG.DAME_OF", r => new FilaOF
                {
                    GPOFTIP_COD = r["GPOFTIP_COD"] as string,
                    N_ORDEN = r["N_ORDEN"] as int?
                }, grupo, empresa, articulo);
        }
    }

    /// <summary>
    /// The ERP database's package GPOF_PKG: production orders.
    /// </summary>
    public class Gpof_pkg
    {
        private readonly Contexto contexto;

        internal Gpof_pkg(Contexto contexto)
        {
            this.contexto = contexto;
        }

        public string DAME_ARTICULO_OF(string grupo, string empresa, string tipo, int? numero)
        {
            // The value is read with r[0] as string, so a NULL article code gives null; Single
            // still throws unless exactly one row comes back.
            return this.contexto.Llamar("GPOF_PKG.DAME_ARTICULO_OF", r => r[0] as string, grupo, empresa, tipo, numero).Single();
        }
    }

    /// <summary>
    /// One row of DAME_LEIDO; each column is nullable and is set from the reader by name.
    /// </summary>
    public class FilaLeido
    {
        public string EMPGRUPO_COD { get; set; }
        public string EMP_COD { get; set; }
        public string GPOFTIP_COD { get; set; }
        public int? N_ORDEN { get; set; }
        public decimal? CANTIDAD { get; set; }
    }

    /// <summary>
    /// One row of DAME_PALES_LEIDOS_OPC; F_CIER stays null when the column is NULL.
    /// </summary>
    public class FilaPaleLeido
    {
        public string GPOFTIP_COD { get; set; }
        public int? N_ORDEN { get; set; }
        public string SSCC { get; set; }
        public decimal? CANTIDAD { get; set; }
        public DateTime? F_CIER { get; set; }
    }

    /// <summary>
    /// One row of DAME_OF: an order's type and number, nothing more.
    /// </summary>
    public class FilaOF
    {
        public string GPOFTIP_COD { get; set; }
        public int? N_ORDEN { get; set; }
    }
}
