-- Procedures of the SQL Server stand-in, in its own terms: each begins at a line
-- "-- PROCEDURE <name>" and is SQL that the stand-in translates like any batch, run with the
-- call's parameters. A result column named after an output parameter sets that parameter.

-- PROCEDURE WEBMESSAGES..CriarMensagem
INSERT INTO WEBMESSAGES..Mensagens (MessageID, DataCriacao, Status, Mensagem, Topico, Anexos, Forcli,
    DataAgendamento, Email, Telefone, MensagemAutomatica, Origem, DescricaoOrigem, Operador)
VALUES (newid(), getdate(), 0, @Mensagem, @Tipo, @Anexos, NULLIF(@Forcli, 0), @DataAgendamento,
    @Email, @Telefone, @Automatica, @Origem, @DescricaoOrigem, @Operador);
SELECT SCOPE_IDENTITY() AS [@Numero];
