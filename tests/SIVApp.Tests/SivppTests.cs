/*
 * Runs the SIVPP photo pages end to end against the shared site. Each test seeds an order, its
 * inspection and its photos straight into the database through Order, then drives the pages with a
 * Browser session and checks both the HTML and the rows left in Foto. Row ids are GUID-shaped
 * strings that Id builds from the order number and a role code, so a test can read its own rows
 * back through Photo. Each test uses its own order numbers and service types because the whole
 * collection shares one database.
 */
using System;
using System.IO;
using Xunit;

namespace SIVApp.Tests;

[Collection("site")]
public class SivppTests(Site site)
{
    /// <summary>
    /// Puts the role code in the fourth group and the order number in the last, zero-padded; for
    /// example, Id(6101, 1) gives 00000000-0000-0000-0001-000000006101. Role 0 marks the
    /// inspection, 1 the order's own id, and 2 plus the position the photos.
    /// </summary>
    private static string Id(int n, int tipo = 0) => $"00000000-0000-0000-{tipo:D4}-{n:D12}";

    /// <summary>A SIVPP order n of the service type, its inspection, and photos (name, code, number, sent).</summary>
    private Browser Order(int n, string tipo, bool concluidaEmitida = false, params (string Nome, string Codigo, int Numero, int Enviada)[] fotos)
    {
        // The same flag fills both of the order's last two columns, so a concluded order is always
        // issued too.
        int situacao = concluidaEmitida ? 1 : 0;
        // Quotes in a photo's name are doubled so the name can sit inside a SQL literal; that is
        // how the test for order 6202 stores a name that contains quotes.
        site.Sql($"INSERT INTO OrdemServico VALUES ({n}, 'P{n}', '{tipo}', '{Id(n, 1)}', {situacao}, {situacao}); INSERT INTO InspecaoSivpp VALUES ('{Id(n)}', {n});");
        int i = 0;
        foreach (var foto in fotos)
            site.Sql($"INSERT INTO Foto VALUES ('{Id(n, 2 + i++)}', '{Id(n)}', '{foto.Nome.Replace("'", "''")}', '{foto.Codigo}', {foto.Numero}, '{Id(n, 1)}', 'png', x'01', {foto.Enviada}, '2026-01-02 03:04:05');");
        // Returns a session that has already searched for the order, as a user would before
        // opening the photo grid.
        return site.Search(n.ToString());
    }

    /// <summary>
    /// Reads back the photo at position indice as "hex|Enviada", using sqlite3's default separator.
    /// It gives an empty string once the row is gone.
    /// </summary>
    private string Photo(int n, int indice = 0) => site.Sql($"SELECT hex(Imagem), Enviada FROM Foto WHERE Id = '{Id(n, 2 + indice)}'");

    [Fact]
    public void GridListsByImageNameViewsEditsAndDeletes()
    {
        // The photos are inserted B first, so the order check below shows the grid sorts by name
        // and not by insertion.
        var browser = Order(6101, "T61", false, ("FOTO B", "DIA", 1, 0), ("FOTO A", "TRA", 1, 0));
        Assert.True(browser.Html.IndexOf("FOTO A") < browser.Html.IndexOf("FOTO B"));
        // The edit button with no gridView field posted means no row is focused.
        Assert.Contains("Nenhum registro selecionado.", browser.Click("editarButton"));

        browser.ClickRow("FOTO B", "visualizarButton");
        // The one-byte image seeded by Order comes back inline as a PNG data URI.
        Assert.Contains("data:image/png;base64,AQ==", browser.Open("VisualizarFotoManualSivppForm.aspx"));

        browser.Open("FotoManualSivppGrid.aspx");
        browser.ClickRow("FOTO B", "editarButton");
        Assert.Equal("FotoManualSivppForm.aspx", browser.Url);
        Assert.Contains("value=\"FOTO B\"", browser.Html);

        browser.Open("FotoManualSivppGrid.aspx");
        browser.ClickRow("FOTO B", "excluirButton");
        // The delete waits for the shell modal, and Answer posts its Sim button from Default.aspx.
        Assert.Contains("Registro excluído com sucesso.", browser.Answer("simButton"));
        // An empty result means the Foto row was really deleted.
        Assert.Equal("", Photo(6101));

        // A grid opened without a search shows the controller's message.
        browser = site.Browser();
        browser.Open("Default.aspx");
        Assert.Contains("tipo de serviço não informado", browser.Open("FotoManualSivppGrid.aspx"));
    }

    [Fact]
    public void AddNamesThePhotoByTheLocationRules()
    {
        // Location rules for two service types: T62 has three locations, and OUTROS is used for
        // order 6202 below.
        site.Sql(@"INSERT INTO FotoLocalizacao VALUES ('T62', 'DIA', 'Dianteira', 1, 1, 0), ('T62', 'FEX', 'Extra', 0, 0, 1), ('T62', 'TRA', 'Traseira', 0, 0, 0),
            ('OUTROS', 'PAI', 'Painel', 1, 0, 0), ('OUTROS', 'MOT', 'Motor', 0, 0, 0);");
        var browser = Order(6201, "T62", false, ("DIANTEIRA", "DIA", 1, 0), ("EXTRA - 1", "FEX", 1, 0), ("EXTRA - 3", "FEX", 3, 0));
        browser.Click("adicionarButton");
        // The add page marks one location as required and two as already included. Those two are
        // the DIANTEIRA and extra photos seeded just below.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(browser.Html, "obrigatório</span>"));
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(browser.Html, "incluída</span>").Count);

        // The extra photos seeded for this order hold numbers 1 and 3, so each extra name takes
        // the free number 2. A second front photo becomes an extra named after DIANTEIRA, whereas
        // Traseira has no photo yet and keeps plain number 1.
        foreach (var (botao, nome, local) in new[] { ("Traseira", "TRASEIRA", "TRA, número 1"), ("Dianteira", "DIANTEIRA EXTRA - 2", "FEX, número 2"), ("Extra", "EXTRA - 2", "FEX, número 2") })
        {
            // Reopening the add page reloads its buttons, because each Submit leaves the session
            // on the form.
            browser.Open("AdicionarFotoManualSivppForm.aspx");
            browser.Submit(botao);
            Assert.Contains($"value=\"{nome}\"", browser.Html);
            Assert.Contains($"Localização: {local}.", browser.Html);
        }

        // With OUTROS, the seeded name holds quotes. The expected value shows the name is
        // HTML-encoded and that the number suffix is appended after the base name.
        browser = Order(6202, "OUTROS", false, ("EXTRA - 'Painel'", "FEX", 1, 0));
        browser.Click("adicionarButton");
        Assert.DoesNotContain("obrigatório</span>", browser.Html);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(browser.Html, "incluída</span>"));
        browser.Submit("Painel");
        Assert.Contains("value=\"EXTRA - &#39;Painel&#39; - 2\"", browser.Html);
        Assert.Contains("Localização: FEX, número 2.", browser.Html);
    }

    [Fact]
    public void ImageRefusedByTheSettingsBlocksTheSave()
    {
        // Limits T63 to 1 KB through FotoConfiguracao, keyed by the order's own id.
        site.Sql($"INSERT INTO FotoLocalizacao VALUES ('T63', 'DIA', 'Dianteira', 0, 0, 0); INSERT INTO FotoConfiguracao VALUES ('T63', '{Id(6301, 1)}', 1);");
        var browser = Order(6301, "T63");
        browser.Click("adicionarButton");
        browser.Submit("Dianteira");
        // Saving before any upload is refused with a message.
        Assert.Contains("A foto não foi informada.", browser.Click("salvarButton"));

        // 1025 bytes is one byte over 1 KB. The count below shows that a refused upload leaves no
        // row.
        Assert.Contains("A foto excede o tamanho máximo de 1 KB.", browser.Upload(new byte[1025]));
        Assert.Equal("0", site.Sql($"SELECT count(*) FROM Foto WHERE InspecaoId = '{Id(6301)}'"));

        // Upload posts through salvarHiddenButton, so a file within the limit is saved at once,
        // still unsent.
        browser.Upload(new byte[] { 7 });
        Assert.Equal("07|0", site.Sql($"SELECT hex(Imagem), Enviada FROM Foto WHERE InspecaoId = '{Id(6301)}'"));
    }

    [Fact]
    public void ConcludedIssuedOrderAsksThenSavesAndSendsOnSimAndUndoesOnNao()
    {
        site.Sql("INSERT INTO FotoLocalizacao VALUES ('T64', 'DIA', 'Dianteira', 0, 0, 0);");
        // The seeded photo is already marked as sent (Enviada 1) on a concluded, issued order, so
        // saving asks before sending.
        var browser = Order(6401, "T64", true, ("ENVIADA", "TRA", 1, 1));
        browser.Click("adicionarButton");
        browser.Submit("Dianteira");
        // Sim on the shell modal shows the loading modal. startHiddenButton then does the send,
        // which writes the file under App_Data/FotosRecebidas named by the row's Id.
        Assert.Contains("a foto incluída será enviada", browser.Upload(new byte[] { 0xAB }));
        Assert.Contains("#modal-loading", browser.Answer("simButton"));
        Assert.Contains("Foto enviada com sucesso.", browser.Click("startHiddenButton"));
        string id = site.Sql($"SELECT Id FROM Foto WHERE InspecaoId = '{Id(6401)}' AND LocalizacaoCodigo = 'DIA' AND Enviada = 1 AND Imagem = x'AB'");
        Assert.Equal(new byte[] { 0xAB }, File.ReadAllBytes(Path.Combine(site.Raiz, "App_Data/FotosRecebidas", id + ".png")));

        // Once sent, the photo is what a later Nao on the same form returns to.
        browser.Open("FotoManualSivppForm.aspx");
        // After a send, Nao on a new upload leaves the sent image and the sent flag in place.
        Assert.Contains("será enviada novamente", browser.Upload(new byte[] { 0xAC }));
        browser.Answer("naoButton");
        Assert.Equal("AB|1", site.Sql($"SELECT hex(Imagem), Enviada FROM Foto WHERE Id = '{id}'"));

        // Nao on a photo already sent puts the old image back; on a new photo it drops the photo.
        browser.Open("FotoManualSivppGrid.aspx");
        browser.ClickRow("ENVIADA", "editarButton");
        // Editing the seeded sent photo and answering Nao restores its original image, and the
        // form shows that image again.
        Assert.Contains("será enviada novamente", browser.Upload(new byte[] { 0xCD }));
        browser.Answer("naoButton");
        Assert.Equal("01|1", Photo(6401));
        Assert.Contains("data:image/png;base64,AQ==", browser.Open("FotoManualSivppForm.aspx"));

        // A brand-new photo answered with Nao is dropped: the form reports no photo, and no row
        // holds the uploaded byte.
        browser.Open("AdicionarFotoManualSivppForm.aspx");
        browser.Submit("Dianteira");
        browser.Upload(new byte[] { 0xEF });
        browser.Answer("naoButton");
        browser.Open("FotoManualSivppForm.aspx");
        Assert.Contains("A foto não foi informada.", browser.Click("salvarButton"));
        Assert.Equal("0", site.Sql($"SELECT count(*) FROM Foto WHERE Imagem = x'EF'"));
    }

    [Fact]
    public void FailedSendRestoresASentPhotoAndKeepsANewOne()
    {
        site.Sql("INSERT INTO FotoLocalizacao VALUES ('T65', 'DIA', 'Dianteira', 0, 0, 0);");
        var browser = Order(6501, "T65", false, ("ENVIADA", "TRA", 1, 1));
        string pasta = Path.Combine(site.Raiz, "App_Data/FotosRecebidas");
        // Moving the received-photos folder away makes the send fail; the finally block moves it
        // back for the tests that share the site.
        Directory.Move(pasta, pasta + ".off");
        try
        {
            // The order is not concluded here, yet the edited photo was already sent, and the test
            // answers Sim to the shell modal.
            browser.ClickRow("ENVIADA", "editarButton");
            browser.Upload(new byte[] { 0x22 });
            browser.Answer("simButton");
            // The message reaches the modal's script encoded for its JavaScript string.
            Assert.Contains(@"a alteração foi desfeita. \u003cbr\u003e \u003cbr\u003eDetalhes: \u003cbr\u003e", browser.Click("startHiddenButton"));
            // The failed send undoes the edit: the row is back to its seeded image and sent flag.
            Assert.Equal("01|1", Photo(6501));

            // Marks the order concluded and issued; a fresh search then gives a new session that
            // sees the change.
            site.Sql($"UPDATE OrdemServico SET Situacao = 1, InspecaoEmitidaWS = 1 WHERE Numero = 6501");
            browser = site.Search("6501");
            browser.Click("adicionarButton");
            browser.Submit("Dianteira");
            browser.Upload(new byte[] { 0x33 });
            browser.Answer("simButton");
            // A new photo whose send fails stays saved, unsent, and the message says so.
            Assert.Contains("A foto foi salva, mas não pôde ser enviada", browser.Click("startHiddenButton"));
            Assert.Equal("1", site.Sql("SELECT count(*) FROM Foto WHERE Imagem = x'33' AND Enviada = 0"));
        }
        finally
        {
            Directory.Move(pasta + ".off", pasta);
        }
    }
}
