/*
 * Prepares a Commander and Connection for use in three steps. It loads the connection settings,
 * connects to the GERAL base, then validates the SQL user. The first step that fails throws
 * InvalidOperationException, and the later steps don't run.
 */
using System;
using CentralCompumateCS.net;

namespace Mensageiro.Shared.Repository
{

    public static class ConnectionService
    {
        /// <summary>
        /// Atualiza o commander, connection e inicializa a conexão
        /// </summary>
        
        
        public static void Inicializar (Commander commander, Connection connection)
        {
            // Order matters: the base connection needs the loaded settings, and user validation
            // needs the open connection.
            if (!commander.CarregarConexao())
                throw new InvalidOperationException("Conexão falhou, arquivo .ini inválido em " + commander.Path);
            if (!commander.ConectarBase(connection, "GERAL", 0))
                throw new InvalidOperationException("Base GERAL inacessível");            
            if (!commander.ValidarUsuario(connection))
                throw new InvalidOperationException("Falha de login no Sql, credenciais inválidas");
        }
    }
}
