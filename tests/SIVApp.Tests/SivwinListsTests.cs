/*
 * Covers the two add pages that list photo types from tables: the SISLIT list, built from
 * ProjetoImagem, and the accessibility list, built from AcessibilidadeFotoTipo. Each test seeds a
 * service and an inspection with the same number and searches for it. It then checks which page
 * the add button leads to, how the list is ordered and marked, and which second photo of a type is
 * refused. The checks run against both the HTML and the FotoManual rows.
 */
using Xunit;

namespace SIVApp.Tests;

[Collection("site")]
public class SivwinListsTests(Site site)
{
    [Fact]
    public void SislitAddListsTheProjectImagesAndCreatesEachTypeOnce()
    {
        // A service with the values 1, 1 in its third and fourth columns reaches the SISLIT add
        // page, as the routing test in SivwinTests also shows. Only the DIANTEIRA image carries 1
        // in its last column.
        site.Sql(@"INSERT INTO Servico VALUES (5101, 'S5101', 1, 1, 5101); INSERT INTO Inspecao VALUES (5101, 5101);
            INSERT INTO ProjetoImagem VALUES (51011, 5101, 'TRASEIRA', 0), (51012, 5101, 'DIANTEIRA COM PLACA', 1);");
        var browser = site.Search("5101");
        browser.Click("adicionarButton");

        string html = browser.Html;
        Assert.True(html.IndexOf("DIANTEIRA COM PLACA") < html.IndexOf("TRASEIRA"));
        // One required marker among the two listed images.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(html, "obrigatório</span>"));

        browser.Submit("DIANTEIRA COM PLACA");
        Assert.Equal("FotoManualSivwinAcessibilidadeForm.aspx", browser.Url);
        Assert.Contains("<span id=\"tituloFotoLabel\">DIANTEIRA COM PLACA</span>", browser.Html);
        // The extension stored comes from the uploaded file name. The saved row's FotoTipoId is
        // the ProjetoImagem id of the chosen image.
        browser.Upload(new byte[] { 1, 2, 3 }, "placa.jpg");
        browser.Click("salvarButton");
        Assert.Equal("FotoManualSivwinGrid.aspx", browser.Url);
        Assert.Equal("51012|DIANTEIRA COM PLACA|jpg|010203", site.Sql("SELECT FotoTipoId, Descricao, Extensao, hex(Imagem) FROM FotoManual WHERE InspecaoId = 5101"));

        browser.Click("adicionarButton");
        // After the save, the same image is listed as included, and choosing it again is refused;
        // the session stays on the list page.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(browser.Html, "incluída</span>"));
        Assert.Contains("Esta foto já foi incluída no sistema.", browser.Submit("DIANTEIRA COM PLACA"));
        Assert.Equal("AdicionarFotoManualSIVWINSISLIT.aspx", browser.Url);
    }

    [Fact]
    public void SislitProjectWithoutImagesShowsTheInformation()
    {
        site.Sql("INSERT INTO Servico VALUES (5201, 'S5201', 1, 1, 5201); INSERT INTO Inspecao VALUES (5201, 5201);");
        var browser = site.Search("5201");

        // With no ProjetoImagem rows for the project, the add button shows a message instead of a
        // list.
        Assert.Contains("O laudo não possui fotos manuais a incluir.", browser.Click("adicionarButton"));
    }

    [Fact]
    public void AccessibilityAddRefusesASecondPhotoOfATypeButTypes19And20OnlyForTheSameDescription()
    {
        // Values 0 and 8 route to the accessibility add page. INSERT OR IGNORE skips the type 19
        // row if one with its key is already in the database, so the insert cannot fail on it.
        site.Sql(@"INSERT INTO Servico VALUES (5301, 'S5301', 0, 8, 0); INSERT INTO Inspecao VALUES (5301, 5301);
            INSERT OR IGNORE INTO AcessibilidadeFotoTipo VALUES (19, 90, 'OUTRO ACESSO', 0), (5301, 1, 'RAMPA 5301', 1);");
        var browser = site.Search("5301");
        browser.Click("adicionarButton");
        Assert.True(browser.Html.IndexOf("RAMPA 5301") < browser.Html.IndexOf("OUTRO ACESSO"));

        // Each type is picked and saved without an image, and picking it a second time is refused
        // with the location message.
        foreach (string tipo in new[] { "RAMPA 5301", "OUTRO ACESSO" })
        {
            browser.Submit(tipo);
            Assert.Equal("FotoManualSivwinAcessibilidadeForm.aspx", browser.Url);
            browser.Click("salvarButton");
            browser.Click("adicionarButton");
            Assert.Contains("Já existe uma foto incluída para esta localização.", browser.Submit(tipo));
        }

        // A type 19 photo whose description was changed no longer blocks a new one.
        site.Sql("UPDATE FotoManual SET Descricao = 'OUTRO ACESSO LATERAL' WHERE InspecaoId = 5301 AND FotoTipoId = 19");
        // Reopening the add page refreshes its buttons after the refused Submit.
        browser.Open("AdicionarFotoManualSivwinAcessibilidadeForm.aspx");
        browser.Submit("OUTRO ACESSO");
        Assert.Equal("FotoManualSivwinAcessibilidadeForm.aspx", browser.Url);
    }
}
