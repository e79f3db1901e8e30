-- Schema of the SQL Server stand-in, in SQLite's terms: only the tables and columns that the
-- code's SQL names, each typed as the code reads it. Runs at every start on empty files.
CREATE TABLE GERAL.Forcli (Codigo int, Nome nvarchar(100), Inativo bit DEFAULT 0);
CREATE TABLE GERAL.Contato (Controle float, Contato nvarchar(100), DDI nvarchar(5), DDD nvarchar(5),
    Fone nvarchar(20), Email nvarchar(255), OrigemCodigo int, OrigemTabela nvarchar(20));
CREATE TABLE GERAL.ContatoTipo (ContatoControle float, Tipo tinyint);
CREATE TABLE GERAL.Operador (Codigo int, Nome nvarchar(60), Senha nvarchar(60), Super bit DEFAULT 0,
    Vendedor int DEFAULT 0, Grupo nvarchar(20), Inativo bit DEFAULT 0);
CREATE TABLE GERAL.CompumateModulosContrato (Modulo int);

CREATE TABLE WEBMESSAGES.Mensagens (Numero INTEGER PRIMARY KEY, MessageID uniqueidentifier COLLATE NOCASE,
    DataCriacao datetime, Status tinyint, Mensagem nvarchar(4000), Topico smallint, Anexos bit, Forcli int,
    DataAgendamento datetime, DataProcessamento datetime, Email nvarchar(255), Telefone nvarchar(64),
    MensagemAutomatica int, Assunto nvarchar(255), Origem nvarchar(62), DescricaoOrigem nvarchar(62), Operador int);
CREATE TABLE WEBMESSAGES.MensagemErros (MessageID uniqueidentifier COLLATE NOCASE, Resposta nvarchar(4000), Tipo tinyint);
CREATE TABLE WEBMESSAGES.MensagensControle (Topico int, Forcli int, MessageID uniqueidentifier COLLATE NOCASE,
    Controle float, ControleID uniqueidentifier COLLATE NOCASE);
CREATE TABLE WEBMESSAGES.WhatsappConfig (Chave uniqueidentifier COLLATE NOCASE);
CREATE TABLE WEBMESSAGES.WhatsappUsersOperadores (UserID uniqueidentifier COLLATE NOCASE, Operador smallint);
CREATE TABLE WEBMESSAGES.Topicos (Codigo smallint, Nome nvarchar(100));
