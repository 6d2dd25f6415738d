-- Banco do SIVApp (SQLite): substitui os bancos dos sistemas SIVWIN e SIVPP. Só tabelas, sem dados.

-- SIVWIN: serviços e suas inspeções.
CREATE TABLE Servico (
    Numero INT PRIMARY KEY,
    Placa TEXT,
    TipoServico INT NOT NULL DEFAULT 0,
    PortariaId INT
);
CREATE TABLE Inspecao (
    Id INTEGER PRIMARY KEY,
    ServicoNumero INT NOT NULL REFERENCES Servico (Numero)
);

-- SIVPP: ordens de serviço e suas inspeções.
CREATE TABLE OrdemServico (
    Numero INT PRIMARY KEY,
    Placa TEXT,
    TipoServico TEXT NOT NULL,
    EmpresaId GUID NOT NULL,
    Situacao INT NOT NULL DEFAULT 0,
    InspecaoEmitidaWS BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE InspecaoSivpp (
    Id GUID PRIMARY KEY,
    OrdemServicoNumero INT NOT NULL REFERENCES OrdemServico (Numero)
);
