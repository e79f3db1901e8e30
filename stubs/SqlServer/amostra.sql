-- Sample data of the SQL Server stand-in, in SQLite's terms, loaded with --amostra for the
-- example program: clients with e-mail and phone contacts, operators and a topic.
INSERT INTO GERAL.Forcli (Codigo, Nome, Inativo) VALUES
    (1, 'Ana Souza', 0), (2, 'Bruno Lima', 0), (3, 'Carla Dias', 0), (4, 'Daniel Rocha', 1);
INSERT INTO GERAL.Contato (Controle, Contato, DDI, DDD, Fone, Email, OrigemCodigo, OrigemTabela) VALUES
    (1, 'Ana', '+55', '51', '999990001', 'ana@exemplo.com', 1, 'Forcli'),
    (2, 'Ana - loja', '+55', '51', '33330002', 'loja.ana@exemplo.com', 1, 'Forcli'),
    (3, 'Bruno', '+55', '11', '988880003', 'bruno@exemplo.com', 2, 'Forcli'),
    (4, 'Carla', '+55', '21', '977770004', NULL, 3, 'Forcli'),
    (5, 'Daniel', '+55', '51', '966660005', 'daniel@exemplo.com', 4, 'Forcli');
INSERT INTO GERAL.ContatoTipo (ContatoControle, Tipo) VALUES (1, 1), (3, 1);
INSERT INTO GERAL.Operador (Codigo, Nome, Senha, Super, Vendedor, Grupo, Inativo) VALUES
    (1, 'Maria', 'maria', 1, 0, 'TI', 0), (2, 'João', 'joao', 0, 3, 'Vendas', 0);
INSERT INTO WEBMESSAGES.Topicos (Codigo, Nome) VALUES (5, 'Cobrança');
