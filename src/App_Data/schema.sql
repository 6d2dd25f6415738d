-- Banco do SIVApp (SQLite): substitui os bancos dos sistemas SIVWIN e SIVPP. Só tabelas, sem dados.

-- SIVWIN: serviços e suas inspeções. TipoServico 1 = SISLIT.
CREATE TABLE Servico (
    Numero INT PRIMARY KEY,
    Placa TEXT,
    TipoServico INT NOT NULL DEFAULT 0,
    PortariaId INT NOT NULL DEFAULT 0,
    ProjetoId INT NOT NULL DEFAULT 0 -- projeto SISLIT do serviço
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
    Situacao INT NOT NULL DEFAULT 0, -- 1 = concluída
    InspecaoEmitidaWS BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE InspecaoSivpp (
    Id GUID PRIMARY KEY,
    OrdemServicoNumero INT NOT NULL REFERENCES OrdemServico (Numero)
);

-- SIVWIN: fotos manuais das inspeções; Nome é único (cada imagem é uma tabela no SIVWIN).
CREATE TABLE FotoManual (
    Id INTEGER PRIMARY KEY,
    InspecaoId INT NOT NULL REFERENCES Inspecao (Id),
    Nome TEXT NOT NULL UNIQUE,
    Descricao TEXT,
    FotoTipoId INT,
    FotoCITraseira BOOLEAN NOT NULL DEFAULT 0,
    FotoCIDianteira BOOLEAN NOT NULL DEFAULT 0,
    FotoChassi BOOLEAN NOT NULL DEFAULT 0,
    ImagemNome TEXT,
    Extensao TEXT,
    Imagem BLOB,
    DataInclusao DATETIME NOT NULL
);

-- SIVWIN: imagens dos projetos SISLIT e tipos de foto de acessibilidade (FotoManual.FotoTipoId).
CREATE TABLE ProjetoImagem (
    Id INTEGER PRIMARY KEY,
    ProjetoId INT NOT NULL,
    Titulo TEXT NOT NULL,
    Obrigatorio BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE AcessibilidadeFotoTipo (
    Id INTEGER PRIMARY KEY,
    FotoNumero INT NOT NULL,
    Descricao TEXT NOT NULL,
    Obrigatorio BOOLEAN NOT NULL DEFAULT 0
);

-- SIVPP: fotos das inspeções.
CREATE TABLE Foto (
    Id GUID PRIMARY KEY,
    InspecaoId GUID NOT NULL REFERENCES InspecaoSivpp (Id),
    ImagemNome TEXT NOT NULL,
    LocalizacaoCodigo TEXT NOT NULL,
    NumeroFoto INT NOT NULL,
    EmpresaId GUID NOT NULL,
    Extensao TEXT,
    Imagem BLOB,
    Enviada BOOLEAN NOT NULL DEFAULT 0,
    DataInclusao DATETIME NOT NULL
);
-- SIVPP: localizações das fotos por tipo de serviço. Limite: fotos por inspeção (0 = sem limite).
CREATE TABLE FotoLocalizacao (
    TipoServico TEXT NOT NULL,
    Codigo TEXT NOT NULL,
    Descricao TEXT NOT NULL,
    Obrigatoria BOOLEAN NOT NULL DEFAULT 0,
    Limite INT NOT NULL DEFAULT 0,
    Generica BOOLEAN NOT NULL DEFAULT 0,
    PRIMARY KEY (TipoServico, Codigo)
);
-- SIVPP: configuração das fotos por tipo de serviço e empresa.
CREATE TABLE FotoConfiguracao (
    TipoServico TEXT NOT NULL,
    EmpresaId GUID NOT NULL,
    TamanhoMaximoKb INT NOT NULL,
    PRIMARY KEY (TipoServico, EmpresaId)
);
