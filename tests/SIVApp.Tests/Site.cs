using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace SIVApp.Tests;

/// <summary>
/// A copy of the built site, served by start.sh on a free loopback port with a fresh database.
/// </summary>
public sealed class Site : IDisposable
{
    private readonly Process _processo;
    public readonly string Raiz = Path.Combine(Path.GetTempPath(), "sivapp-" + Guid.NewGuid().ToString("N"));
    public readonly string Endereco;

    public Site()
    {
        string repositorio = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
        foreach (string arquivo in Directory.GetFiles(Path.Combine(repositorio, "src"), "*", SearchOption.AllDirectories))
        {
            string relativo = Path.GetRelativePath(Path.Combine(repositorio, "src"), arquivo);
            if (relativo.StartsWith("obj") || relativo.EndsWith(".db") || relativo.StartsWith("App_Data/FotosRecebidas")) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Raiz, relativo)));
            File.Copy(arquivo, Path.Combine(Raiz, relativo));
        }

        var ouvinte = new TcpListener(IPAddress.Loopback, 0);
        ouvinte.Start();
        int porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
        ouvinte.Stop();
        Endereco = $"http://127.0.0.1:{porta}/";

        var inicio = new ProcessStartInfo("bash", $"{repositorio}/start.sh {porta}") { RedirectStandardOutput = true, UseShellExecute = false };
        inicio.Environment["SITE_ROOT"] = Raiz;
        _processo = Process.Start(inicio);
        using var http = new HttpClient();
        for (int i = 0; i < 120; i++)
        {
            try
            {
                if (http.GetAsync(Endereco + "Default.aspx").Result.StatusCode == HttpStatusCode.OK) return;
            }
            catch (AggregateException) { }
            Thread.Sleep(500);
        }
        throw new TimeoutException("site did not start");
    }

    /// <summary>Runs SQL on the site's database and returns what sqlite3 prints.</summary>
    public string Sql(string sql)
    {
        var inicio = new ProcessStartInfo("sqlite3", new[] { Path.Combine(Raiz, "App_Data/SIVApp.db"), sql }) { RedirectStandardOutput = true };
        using var processo = Process.Start(inicio);
        string saida = processo.StandardOutput.ReadToEnd().Trim();
        processo.WaitForExit();
        return saida;
    }

    public Browser Browser() => new Browser(Endereco);

    /// <summary>A new session that opens the shell and searches, as a user does in IFRAME1.</summary>
    public Browser Search(string osOuPlaca)
    {
        var browser = Browser();
        browser.Open("Default.aspx");
        browser.Open("ConsultarForm.aspx");
        browser.Click("pesquisarButton", new() { ["ordemServicoPlacaText"] = osOuPlaca });
        return browser;
    }

    public void Dispose()
    {
        Process.Start("kill", $"-INT {_processo.Id}").WaitForExit();
        _processo.WaitForExit(10000);
        Directory.Delete(Raiz, true);
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>
/// One user's session: keeps the session cookie and posts the page's fields back as a browser does.
/// </summary>
public sealed class Browser
{
    private readonly HttpClient _http;
    public string Url { get; private set; }
    public string Html { get; private set; }

    public Browser(string endereco)
    {
        _http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(endereco) };
    }

    private string Ler(HttpRequestMessage pedido)
    {
        HttpResponseMessage resposta = _http.Send(pedido);
        Url = resposta.RequestMessage.RequestUri.AbsolutePath.TrimStart('/');
        Html = resposta.Content.ReadAsStringAsync().Result;
        Assert.True(resposta.IsSuccessStatusCode, $"{Url}: {(int)resposta.StatusCode} {Html}");
        return Html;
    }

    public string Open(string pagina) => Ler(new HttpRequestMessage(HttpMethod.Get, pagina));

    /// <summary>The fields that the current page would post: hidden and text inputs, checked boxes.</summary>
    private List<KeyValuePair<string, string>> Campos(Dictionary<string, string> valores)
    {
        var campos = new List<KeyValuePair<string, string>>();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            string Atributo(string nome) => WebUtility.HtmlDecode(Regex.Match(input.Value, $"\\s{nome}=\"([^\"]*)\"").Groups[1].Value);
            string tipo = Atributo("type"), nome = Atributo("name");
            if (nome == "" || tipo == "file" || tipo == "submit" || (tipo == "checkbox" && !input.Value.Contains("checked"))) continue;
            campos.Add(new(nome, tipo == "checkbox" ? "on" : Atributo("value")));
        }
        foreach (var valor in valores ?? new Dictionary<string, string>())
        {
            campos.RemoveAll(c => c.Key == valor.Key);
            if (valor.Value != null) campos.Add(new(valor.Key, valor.Value));
        }
        return campos;
    }

    /// <summary>Posts the current page back as __doPostBack(control) does, with the given field values.</summary>
    public string Click(string controle, Dictionary<string, string> valores = null)
    {
        var campos = Campos(valores);
        campos.RemoveAll(c => c.Key == "__EVENTTARGET");
        campos.Add(new("__EVENTTARGET", controle));
        return Ler(new HttpRequestMessage(HttpMethod.Post, Url) { Content = new FormUrlEncodedContent(campos) });
    }

    /// <summary>Clicks a Repeater's submit button, found by its text.</summary>
    public string Submit(string texto) =>
        Click("", new() { [Regex.Match(Html, $"<input type=\"submit\" name=\"([^\"]*)\" value=\"{Regex.Escape(texto)}\"").Groups[1].Value] = texto });

    /// <summary>Answers the shell's confirmation (or loading) modal with one of its buttons.</summary>
    public string Answer(string botao)
    {
        Open("Default.aspx");
        return Click(botao);
    }

    /// <summary>Focuses the grid row holding the text, then clicks the button.</summary>
    public string ClickRow(string texto, string botao) => Click(botao, new() { ["gridView"] = Row(texto).ToString() });

    /// <summary>Chooses a file in the form's upload control: the form is posted through salvarHiddenButton.</summary>
    public string Upload(byte[] bytes, string arquivo = "foto.png")
    {
        var conteudo = new MultipartFormDataContent();
        foreach (var campo in Campos(new() { ["__EVENTTARGET"] = "salvarHiddenButton" }))
            conteudo.Add(new StringContent(campo.Value), campo.Key);
        conteudo.Add(new ByteArrayContent(bytes), "formView$fotoManualASPxUploadControl", arquivo);
        return Ler(new HttpRequestMessage(HttpMethod.Post, Url) { Content = conteudo });
    }

    /// <summary>The row index of the grid whose cells hold the given text.</summary>
    public int Row(string texto)
    {
        var linhas = Regex.Matches(Html, "<tr[^>]*onclick[^>]*>(.*?)</tr>").Select(m => m.Groups[1].Value).ToList();
        return linhas.FindIndex(l => l.Contains(texto));
    }
}
