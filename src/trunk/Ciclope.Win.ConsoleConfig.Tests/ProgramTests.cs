/*
 * Drives the configuration wizard end to end. Each test feeds typed answers through a
 * pseudo-terminal and requires the program to exit with code zero. It then reads back the file the
 * program wrote and decodes every line. The expected file holds the answers in order, then the
 * token line, then the words of PalavrasFixas.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Ciclope.Win.ConsoleConfig.Tests {
  public class ProgramTests {
    private static readonly string[] PalavrasFixas = {
      "Procurando", "O", "Nemo", "Pamonha", "Quentinha", "Este", "Software", "É", "Da", "CaltaRex", "Fulano", "Programador", "Master", "UsuarioExemplo"
    };

    [Fact]
    public void ModeloAsteriskOuUtechGravaProcurandoNoLugarDoToken() {
      // Seventy characters, so a long password must come back unchanged after encoding.
      string senhaLonga = new string('s', 30) + "0123456789" + new string('S', 30);
      string[] respostas = { "db.local", "5432", "ciclope", "", senhaLonga, "pabx.local", "5038", "10000", "20000", "2" };

      string[] linhas = ExecutaAssistente(string.Join("\n", respostas) + "\n\n");

      // Model 2 asks for no token, so the line after the answers holds "Procurando" instead.
      Assert.Equal(respostas.Append("Procurando").Concat(PalavrasFixas), linhas);
    }

    [Fact]
    public void ModeloItflexPedeEGravaOToken() {
      string[] respostas = { "10.0.0.5", "3306", "banco", "root", "segredo", "pabx", "8021", "4000", "4999", "3" };

      string[] linhas = ExecutaAssistente(string.Join("\n", respostas) + "\ntok-123\n\n");

      Assert.Equal(respostas.Append("tok-123").Concat(PalavrasFixas), linhas);
    }

    // Roda o programa como um usuário no terminal (script dá o terminal que o Console.ReadKey pede)
    // e devolve as linhas decodificadas do arquivo DLT gravado.
    private static string[] ExecutaAssistente(string entrada) {
      string pasta = Directory.CreateTempSubdirectory().FullName;
      string programa = Path.Combine(AppContext.BaseDirectory, "Ciclope.Win.ConsoleConfig");
      var inicio = new ProcessStartInfo("script") {
        WorkingDirectory = pasta,
        RedirectStandardInput = true,
        RedirectStandardOutput = true
      };
      inicio.ArgumentList.Add("-qec");
      // Quoted because script hands the command to a shell, so a path with spaces stays one word.
      inicio.ArgumentList.Add("'" + programa + "'");
      inicio.ArgumentList.Add("/dev/null");
      using (Process processo = Process.Start(inicio)) {
        processo.StandardInput.Write(entrada);
        processo.StandardInput.Flush();
        // Output is read while waiting, so a full pipe can't stall the child; on failure it
        // becomes the assertion message.
        Task<string> saida = processo.StandardOutput.ReadToEndAsync();
        bool terminou = processo.WaitForExit(30000);
        if (!terminou)
          processo.Kill(true);
        Assert.True(terminou && processo.ExitCode == 0, saida.Result);
      }
      // On Unix a backslash is not a path separator, so this name is a single file inside the temp
      // folder.
      string[] linhas = File.ReadAllLines(Path.Combine(pasta, "C:\\Users\\ciclopeHard.dlt"));
      Directory.Delete(pasta, true);
      Assert.All(linhas, linha => Assert.True(linha.Length >= 200, linha));
      return linhas.Select(Decodifica).ToArray();
    }

    private static string Decodifica(string linha) {
      string[] numeros = linha.Split('&');
      // The last piece is dropped and the numbers are reversed: "65&66&" gives bytes 66 and 65,
      // which is the Base64 text "BA".
      byte[] base64 = numeros.Take(numeros.Length - 1).Reverse().Select(byte.Parse).ToArray();
      return Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.UTF8.GetString(base64)));
    }
  }
}
