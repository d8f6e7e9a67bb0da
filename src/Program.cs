using System;
using System.Configuration;
using System.Windows.Forms;
using Dalrazo.Datos;

namespace Dalrazo.Rf.EntradaFabricacionB
{
    static class Program
    {
        /// <summary>
        /// Opens the screen against the database and the company that App.config names.
        /// </summary>
        [STAThread]
        static void Main()
        {
            IConector conector = new Conector(ConfigurationManager.ConnectionStrings["Erp"].ConnectionString);
            IEmpresa empresa = new Empresa(new Grupo(ConfigurationManager.AppSettings["Grupo"]), ConfigurationManager.AppSettings["Empresa"]);
            Application.Run(new FormularioEntradaFabricacion("Entradas de fabricación", null, conector, empresa));
        }
    }
}
