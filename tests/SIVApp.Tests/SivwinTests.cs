/*
 * Drives the SIVWIN photo grid and forms against the shared site. Inspection inserts a service and
 * an inspection numbered n, plus FotoManual rows for each given description, then returns a
 * session that has searched for n. Each test then clicks grid buttons with a focused row, answers
 * the shell modal, or posts the form. It checks the page reached, the HTML and the FotoManual
 * columns. The servico argument is spliced into the VALUES list as TipoServico and PortariaId, and
 * that pair decides which add page opens.
 */
using System.Collections.Generic;
using Xunit;

namespace SIVApp.Tests;

[Collection("site")]
public class SivwinTests(Site site)
{
    /// <summary>A SIVWIN service and inspection, both numbered n, with photos (description, name).</summary>
    private Browser Inspection(int n, string servico = "0, 1", params string[] fotos)
    {
        // servico must be two comma-separated SQL values, for example "0, 8", because it fills the
        // last two columns listed.
        site.Sql($"INSERT INTO Servico (Numero, Placa, TipoServico, PortariaId) VALUES ({n}, 'W{n}', {servico}); INSERT INTO Inspecao VALUES ({n}, {n});");
        foreach (string foto in fotos)
            site.Sql($"INSERT INTO FotoManual (InspecaoId, Nome, Descricao, DataInclusao) VALUES ({n}, 'N{n}{foto}', '{foto}', '2026-01-02 03:04:05');");
        return site.Search(n.ToString());
    }

    [Fact]
    public void GridListsThePhotosByDescriptionWithTheSmartDateFormat()
    {
        string html = Inspection(4101, "0, 1", "ZETA", "ALFA").Html;

        // ZETA is inserted first, so the order proves the grid sorts by description.
        Assert.True(html.IndexOf("ALFA") < html.IndexOf("ZETA"));
        // The seeded 2026-01-02 03:04:05 is shown day first, as 02/01/2026.
        Assert.Contains("<td>02/01/2026 03:04:05</td>", html);
        // The grid sets the shell's title to the searched order number.
        Assert.Contains("parent.tituloDefault.innerHTML = 'SIVApp OS: 4101';", html);
    }

    [Fact]
    public void AddAtALocationEditUploadAndSave()
    {
        var browser = Inspection(4201);
        browser.Click("adicionarButton");
        Assert.Equal("AdicionarFotoManualSivwinForm.aspx", browser.Url);
        // An inspection with no RI photo has no included marker on the add page.
        Assert.DoesNotContain("id=\"incluidoRI\"", browser.Html);

        browser.Click("adicionarRiButton");
        Assert.Equal("FotoManualSivwinForm.aspx", browser.Url);
        Assert.Contains("value=\"RI - TRASEIRA LATERAL ESQUERDA\"", browser.Html);
        // The upload keeps the session on the form, which previews the image with the extension's
        // case kept, as PNG.
        browser.Upload(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, "ri.PNG");
        Assert.Equal("FotoManualSivwinForm.aspx", browser.Url);
        Assert.Contains("data:image/PNG;base64,iVBORw==", browser.Html);

        // Checkbox fields are posted only when checked, so the value "on" here ticks the chassis
        // box.
        browser.Click("salvarButton", new() { ["formView$chassiCheckBox"] = "on" });
        Assert.Equal("FotoManualSivwinGrid.aspx", browser.Url);
        // The RI button sets FotoCITraseira, and the checkbox sets FotoChassi; FotoCIDianteira
        // stays 0.
        Assert.Equal("RI - TRASEIRA LATERAL ESQUERDA|1|0|1|.PNG|89504E47", site.Sql(
            "SELECT Descricao, FotoCITraseira, FotoCIDianteira, FotoChassi, substr(ImagemNome, -4), hex(Imagem) FROM FotoManual WHERE InspecaoId = 4201"));

        // The photo is stored under its unique name, with the extension's mask removed.
        Assert.Equal("1", site.Sql("SELECT count(*) FROM FotoManual WHERE InspecaoId = 4201 AND ImagemNome = Nome || '.PNG'"));

        // Once an RI photo exists, the add page shows it as included.
        browser.Click("adicionarButton");
        Assert.Contains("id=\"incluidoRI\"", browser.Html);
    }

    [Fact]
    public void FailedSaveShowsTheMessageAndKeepsTheEdits()
    {
        var browser = Inspection(4211, "0, 1", "FALHAR");
        // The trigger aborts only the update that sets this exact description, so the save fails
        // without touching other tests' rows.
        site.Sql("CREATE TRIGGER falha4211 BEFORE UPDATE ON FotoManual WHEN NEW.Descricao = 'FALHA 4211' BEGIN SELECT RAISE(ABORT, 'falha simulada'); END;");

        browser.ClickRow("FALHAR", "editarButton");
        string html = browser.Click("salvarButton", new() { ["formView$descricaoTextBox"] = "FALHA 4211" });
        // On the failed save, the form stays open with the database message and the typed value,
        // and the stored row keeps its old description.
        Assert.Equal("FotoManualSivwinForm.aspx", browser.Url);
        Assert.Contains("falha simulada", html);
        Assert.Contains("value=\"FALHA 4211\"", html);
        Assert.Equal("FALHAR", site.Sql("SELECT Descricao FROM FotoManual WHERE InspecaoId = 4211"));
    }

    [Fact]
    public void ViewShowsTheFocusedPhotoWithItsImage()
    {
        var browser = Inspection(4301, "0, 1", "VISTA");
        site.Sql("UPDATE FotoManual SET Imagem = x'0102', Extensao = 'jpg' WHERE InspecaoId = 4301");

        // The view button replies with a script that opens the view page in a new window, which is
        // then fetched directly.
        Assert.Contains("window.open('VisualizarFotoManualSivwinForm.aspx', '_blank');", browser.ClickRow("VISTA", "visualizarButton"));
        Assert.Contains("data:image/jpg;base64,AQI=", browser.Open("VisualizarFotoManualSivwinForm.aspx"));
    }

    [Fact]
    public void DeleteAsksInTheShellAndDeletesOnlyOnSim()
    {
        var browser = Inspection(4401, "0, 1", "APAGAR");

        // The delete opens the shell's confirmation modal. Nao leaves the row in place.
        Assert.Contains("#modal-confirmation", browser.ClickRow("APAGAR", "excluirButton"));
        browser.Answer("naoButton");
        Assert.Equal("1", site.Sql("SELECT count(*) FROM FotoManual WHERE InspecaoId = 4401"));

        // Answer left the session on the shell, so the grid is reopened before its row can be
        // focused again.
        browser.Open("FotoManualSivwinGrid.aspx");
        browser.ClickRow("APAGAR", "excluirButton");
        string html = browser.Answer("simButton");
        Assert.Equal("0", site.Sql("SELECT count(*) FROM FotoManual WHERE InspecaoId = 4401"));
        Assert.Contains("Registro excluído com sucesso.", html);
        // After the delete, the shell reruns the search inside the iframe to refresh the grid.
        Assert.Contains("contentDocument.form1.pesquisarButton.click()", html);
    }

    [Fact]
    public void FlagTogglesAskMarcarOrDesmarcarAndFlipOnSim()
    {
        var browser = Inspection(4501, "0, 1", "FLAGS");
        // The chassis flag starts set, so its toggle asks to unmark while the two RI toggles ask
        // to mark.
        site.Sql("UPDATE FotoManual SET FotoChassi = 1 WHERE InspecaoId = 4501");

        foreach (var (botao, texto) in new[] { ("riButton", "marcar esta foto como foto RI traseira"), ("riDianteiraButton", "marcar esta foto como foto RI dianteira"), ("chassiButton", "desmarcar esta foto como foto do chassi") })
        {
            // The grid is reopened on each pass because Answer leaves the session on Default.aspx.
            browser.Open("FotoManualSivwinGrid.aspx");
            Assert.Contains("Deseja " + texto, browser.ClickRow("FLAGS", botao));
            Assert.Contains("Registro salvo com sucesso.", browser.Answer("simButton"));
        }
        // Each Sim flips its flag: both RI flags end at 1 and the chassis flag at 0.
        Assert.Equal("1|1|0", site.Sql("SELECT FotoCITraseira, FotoCIDianteira, FotoChassi FROM FotoManual WHERE InspecaoId = 4501"));
    }

    [Fact]
    public void AdicionarGoesToAccessibilityForPortaria8Or9ThenSislitThenTheDefaultForm()
    {
        var pagina = new Dictionary<string, string>();
        // Pairs of TipoServico and PortariaId: portaria 8 or 9 goes to accessibility whatever the
        // type, 1 and 1 go to SISLIT, and 0 and 1 go to the default form.
        foreach (var (n, servico) in new[] { (4601, "0, 8"), (4602, "1, 9"), (4603, "1, 1"), (4604, "0, 1") })
        {
            var browser = Inspection(n, servico);
            // The RI button is hidden for the SISLIT pair and shown for the default pair.
            if (n == 4603) Assert.DoesNotContain("id=\"riButton\"", browser.Html);
            if (n == 4604) Assert.Contains("id=\"riButton\"", browser.Html);
            browser.Click("adicionarButton");
            pagina[servico] = browser.Url;
        }

        Assert.Equal("AdicionarFotoManualSivwinAcessibilidadeForm.aspx", pagina["0, 8"]);
        Assert.Equal("AdicionarFotoManualSivwinAcessibilidadeForm.aspx", pagina["1, 9"]);
        Assert.Equal("AdicionarFotoManualSIVWINSISLIT.aspx", pagina["1, 1"]);
        Assert.Equal("AdicionarFotoManualSivwinForm.aspx", pagina["0, 1"]);
    }

    [Fact]
    public void GridButtonsWithoutAFocusedRowGiveTheAlert()
    {
        // Each button is clicked once with no gridView field and once with index 1 while the only
        // row has index 0.
        var browser = Inspection(4701, "0, 1", "SEM FOCO");
        // A row index past the list (its row deleted since) is no focused row either.
        foreach (string botao in new[] { "visualizarButton", "editarButton", "excluirButton", "riButton", "riDianteiraButton", "chassiButton" })
        {
            Assert.Contains("Nenhum registro selecionado.", browser.Click(botao));
            Assert.Contains("Nenhum registro selecionado.", browser.Click(botao, new() { ["gridView"] = "1" }));
        }
    }
}
