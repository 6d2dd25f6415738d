/*
 * Drives the search page end to end through a shared site fixture. Each test inserts its own rows
 * with SQL, searches by order number or plate, and checks the page it lands on and the HTML there.
 * SIVWIN rows (Servico, Inspecao, FotoManual) and SIVPP rows (OrdemServico, InspecaoSivpp, Foto)
 * use a separate number range per test, 31xx, 32xx and 33xx, so tests sharing the fixture find
 * only their own rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SIVApp.Tests;

[Collection("site")]
public class ConsultarTests(Site site)
{
    [Fact]
    public void SearchByNumberWithOneResultOpensThatInspectionsGrid()
    {
        // The Foto values follow the column order of Foto.Salvar's INSERT: name "FOTO DA 3102",
        // location "DIA", number 1, extension png, a one-byte image and Enviada 0. Its inspection
        // Guid is the one the InspecaoSivpp row pairs with order 3102.
        site.Sql(@"INSERT INTO Servico (Numero, Placa) VALUES (3101, 'CON3101'); INSERT INTO Inspecao VALUES (3101, 3101);
            INSERT INTO FotoManual (InspecaoId, Nome, Descricao, DataInclusao) VALUES (3101, 'N3101', 'FOTO DA 3101', '2026-01-02 03:04:05');
            INSERT INTO OrdemServico VALUES (3102, 'CON3102', 'T3102', '00000000-0000-0000-0000-000000003102', 0, 0);
            INSERT INTO InspecaoSivpp VALUES ('00000000-0000-0000-0000-00000000f102', 3102);
            INSERT INTO Foto VALUES ('00000000-0000-0000-0000-00000000a102', '00000000-0000-0000-0000-00000000f102', 'FOTO DA 3102', 'DIA', 1, '00000000-0000-0000-0000-000000003102', 'png', x'01', 0, '2026-01-02 03:04:05');");

        var browser = site.Search("3101");
        // A number with a single match skips the result list and opens the grid for its system:
        // SIVWIN here, and SIVPP for 3102.
        Assert.Equal("FotoManualSivwinGrid.aspx", browser.Url);
        Assert.Contains("SIVApp OS: 3101", browser.Html);
        Assert.Contains("FOTO DA 3101", browser.Html);

        browser = site.Search("3102");
        Assert.Equal("FotoManualSivppGrid.aspx", browser.Url);
        Assert.Contains("SIVApp OS: 3102", browser.Html);
        Assert.Contains("FOTO DA 3102", browser.Html);
    }

    [Fact]
    public void SearchByPlateListsBothSystemsAndEachInspectionOfAServiceOpensItsGrid()
    {
        site.Sql(@"INSERT INTO Servico (Numero, Placa) VALUES (3201, 'PLA3200'); INSERT INTO Inspecao VALUES (3201, 3201), (3211, 3201);
            INSERT INTO FotoManual (InspecaoId, Nome, Descricao, DataInclusao) VALUES (3201, 'N3201', 'FOTO DA 3201', '2026-01-02'), (3211, 'N3211', 'FOTO DA 3211', '2026-01-02');
            INSERT INTO OrdemServico VALUES (3202, 'pla3200', 'T3202', '00000000-0000-0000-0000-000000003202', 0, 0);
            INSERT INTO InspecaoSivpp VALUES ('00000000-0000-0000-0000-00000000f202', 3202), ('00000000-0000-0000-0000-00000000f212', 3202);
            INSERT INTO Foto VALUES ('00000000-0000-0000-0000-00000000a202', '00000000-0000-0000-0000-00000000f202', 'FOTO DA F202', 'DIA', 1, '00000000-0000-0000-0000-000000003202', 'png', x'01', 0, '2026-01-02'),
                ('00000000-0000-0000-0000-00000000a212', '00000000-0000-0000-0000-00000000f212', 'FOTO DA F212', 'DIA', 1, '00000000-0000-0000-0000-000000003202', 'png', x'01', 0, '2026-01-02');");

        // The plate is searched in mixed case and still finds both "PLA3200" and "pla3200". The
        // two SIVWIN cells and the two T3202 cells show one row per inspection, four in all.
        var browser = site.Search("Pla3200");
        Assert.Equal("ConsultarForm.aspx", browser.Url);
        Assert.Equal(2, Regex.Matches(browser.Html, "<td>SIVWIN</td>").Count);
        Assert.Equal(2, Regex.Matches(browser.Html, "<td>T3202</td>").Count);

        var vistas = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            // Searched again on each turn because the click leaves the result page. The gridView
            // field posts the focused row index i.
            browser = site.Search("Pla3200");
            browser.Click("visualizarButton", new() { ["gridView"] = i.ToString() });
            vistas.Add(Regex.Match(browser.Html, "FOTO DA \\w+").Value);
        }
        // Sorted, so the check holds whatever order the grid lists the rows in, while still
        // requiring each row to open a different inspection.
        Assert.Equal(new[] { "FOTO DA 3201", "FOTO DA 3211", "FOTO DA F202", "FOTO DA F212" }, vistas.Order());
    }

    [Fact]
    public void SearchErrorsKeepTheUserOnTheSearchPage()
    {
        site.Sql(@"INSERT INTO Servico (Numero, Placa) VALUES (3301, 'ERR3300'); INSERT INTO Inspecao VALUES (3301, 3301);
            INSERT INTO OrdemServico VALUES (3302, 'ERR3300', '', '00000000-0000-0000-0000-000000003302', 0, 0);
            INSERT INTO InspecaoSivpp VALUES ('00000000-0000-0000-0000-00000000f302', 3302);
            INSERT INTO OrdemServico VALUES (3303, 'NOVA3303', '', '00000000-0000-0000-0000-000000003303', 0, 0);");

        // Opening the page, or searching an empty text, finds nothing and shows no message.
        var browser = site.Search("");
        Assert.DoesNotContain("parent.modal.show", browser.Html);
        Assert.DoesNotContain("parent.modal.show", browser.Open("ConsultarForm.aspx"));

        browser = site.Search("ERR3300");
        browser.Click("visualizarButton");
        Assert.Contains("Nenhum registro selecionado.", browser.Html);
        // Mono writes the startup scripts on one line: each modal script ends with ';'.
        Assert.Contains("window.console.log('Callback'); } });", browser.Html);

        // A SIVPP order with no service type fails ValidarParametros.
        browser.ClickRow("3302", "visualizarButton");
        Assert.Equal("ConsultarForm.aspx", browser.Url);
        Assert.Contains("tipo de serviço não informado", browser.Html);

        // An order with no inspection is no result, which resets the shell's title.
        browser = site.Search("NOVA3303");
        Assert.Contains("parent.tituloDefault.innerHTML = 'SIVApp';", browser.Html);
    }
}
