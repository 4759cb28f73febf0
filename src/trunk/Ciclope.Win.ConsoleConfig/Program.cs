/*
 * Asks at the console for server, database, PBX and RTP settings, passes each answer through
 * Base64Encode, and writes the results one per line to a fixed hidden file. Main drives the whole
 * flow, and Base64Encode calls EncheLinguica to pad each result. The PBX model choice decides the
 * eleventh line: choice 3 asks for an integration token, and any other input stores a fixed
 * encoded word there. A fixed series of encoded literal words follows, so both branches write 25
 * lines in the same order.
 */
using System;
using System.IO;
using System.Text;

namespace Ciclope.Win.ConsoleConfig {
  internal class Program {
    private static void Main(string[] args) {
      Console.WriteLine("Bem vindo");
      Console.WriteLine("Vamos configurar o arquivo DLT desta maquina. Siga todos os passos.");
      Console.WriteLine("Pressione Enter para confirmar.");
      Console.WriteLine("");
      Console.WriteLine("1º Informe o IP ou Host do servidor:");
      string pTextoFinal = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("2º Informe a Porta do servidor:");
      string pTexto1 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("3º Informe o Nome do Banco:");
      string pTexto2 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("4º Informe o Usuário do Banco:");
      string pTexto3 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("5º Informe a Senha do Banco:");
      string pTexto4 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("6º Informe o IP ou Host do pabx:");
      string pTexto5 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("7º Informe a Porta do pabx:");
      string pTexto6 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("8º Informe porta RTP minima");
      string pTexto7 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("9º Informe porta RTP maxima:");
      string pTexto8 = Base64Encode(Console.ReadLine());
      Console.WriteLine("");
      Console.WriteLine("10º Qual é o modelo do Pabx:");
      Console.WriteLine("Digite 1 para Asterisk");
      Console.WriteLine("Digite 2 para Utech");
      Console.WriteLine("Digite 3 para Itflex");
      // The choice is kept raw here so the branch test can compare it against "3"; it is encoded
      // only inside each branch.
      string pTexto9 = Console.ReadLine();
      Console.WriteLine("");
      // Default eleventh line, replaced by the encoded token when the model choice is 3.
      string pTexto10 = Base64Encode("Procurando");
      // Only the exact text "3" takes the token branch; blanks and other values such as "4" fall
      // into this branch and are stored as typed.
      if (pTexto9 != "3") {
        pTexto9 = Base64Encode(pTexto9);
        string path = "C:\\Users\\ciclopeHard.dlt";
        // Deleting first matters because a previous run leaves the file hidden, and File.Create
        // with its overwrite mode refuses to replace a hidden file.
        if (File.Exists(path))
          File.Delete(path);
        using (FileStream fileStream = File.Create(path)) {
          // The line order is the file format: the nine answers, the model choice, the eleventh
          // value, then 14 fixed encoded words, each followed by a newline.
          byte[] bytes = new UTF8Encoding(true)
          .GetBytes(pTextoFinal + Environment.NewLine + pTexto1 + Environment.NewLine + pTexto2 + Environment.NewLine + pTexto3 + Environment.NewLine + pTexto4 + Environment.NewLine + pTexto5 + Environment.NewLine + pTexto6 + Environment.NewLine + pTexto7 + Environment.NewLine + pTexto8 + Environment.NewLine + pTexto9 + Environment.NewLine + pTexto10 + Environment.NewLine + Base64Encode("Procurando") + Environment.NewLine + Base64Encode("O") + Environment.NewLine + Base64Encode("Nemo") + Environment.NewLine + Base64Encode("Pamonha") + Environment.NewLine + Base64Encode("Quentinha") + Environment.NewLine + Base64Encode("Este") + Environment.NewLine + Base64Encode("Software") + Environment.NewLine + Base64Encode("É") + Environment.NewLine + Base64Encode("Da") + Environment.NewLine + Base64Encode("CaltaRex") + Environment.NewLine + Base64Encode("Fulano") + Environment.NewLine + Base64Encode("Programador") + Environment.NewLine + Base64Encode("Master") + Environment.NewLine + Base64Encode("UsuarioExemplo") + Environment.NewLine);
          fileStream.Write(bytes, 0, bytes.Length);
        }
        FileInfo fileInfo = new FileInfo(path);
        // Hidden is set only after the stream is closed, which is also why the next run must
        // delete the file before recreating it.
        fileInfo.Attributes |= FileAttributes.Hidden;
        Console.WriteLine("O arquivo foi criado com sucesso!");
        Console.WriteLine("Pressione Enter para finalizar.");
        Console.ReadKey();
      }
      else {
        Console.WriteLine("11º Informe o token de integração:");
        // Option 3 puts the encoded token in place of the default eleventh line; the rest of the
        // file matches the other branch.
        pTexto10 = Base64Encode(Console.ReadLine());
        Console.WriteLine("");
        pTexto9 = Base64Encode(pTexto9);
        string path = "C:\\Users\\ciclopeHard.dlt";
        if (File.Exists(path))
          File.Delete(path);
        using (FileStream fileStream = File.Create(path)) {
          byte[] bytes = new UTF8Encoding(true)
          .GetBytes(pTextoFinal + Environment.NewLine + pTexto1 + Environment.NewLine + pTexto2 + Environment.NewLine + pTexto3 + Environment.NewLine + pTexto4 + Environment.NewLine + pTexto5 + Environment.NewLine + pTexto6 + Environment.NewLine + pTexto7 + Environment.NewLine + pTexto8 + Environment.NewLine + pTexto9 + Environment.NewLine + pTexto10 + Environment.NewLine + Base64Encode("Procurando") + Environment.NewLine + Base64Encode("O") + Environment.NewLine + Base64Encode("Nemo") + Environment.NewLine + Base64Encode("Pamonha") + Environment.NewLine + Base64Encode("Quentinha") + Environment.NewLine + Base64Encode("Este") + Environment.NewLine + Base64Encode("Software") + Environment.NewLine + Base64Encode("É") + Environment.NewLine + Base64Encode("Da") + Environment.NewLine + Base64Encode("CaltaRex") + Environment.NewLine + Base64Encode("Fulano") + Environment.NewLine + Base64Encode("Programador") + Environment.NewLine + Base64Encode("Master") + Environment.NewLine + Base64Encode("UsuarioExemplo") + Environment.NewLine);
          fileStream.Write(bytes, 0, bytes.Length);
        }
        FileInfo fileInfo = new FileInfo(path);
        fileInfo.Attributes |= FileAttributes.Hidden;
        Console.WriteLine("O arquivo foi criado com sucesso!");
        Console.WriteLine("Pressione Enter para finalizar.");
        Console.ReadKey();
      }
    }

    public static string Base64Encode(string pTexto) {
      // A null answer, which ReadLine returns at end of input, makes GetBytes throw
      // ArgumentNullException. Empty text gives an empty Base64 string, so the result is made only
      // of padding.
      byte[] bytes = Encoding.UTF8.GetBytes(pTexto);
      string s = Convert.ToBase64String(bytes);
      byte[] chars = Encoding.UTF8.GetBytes(s);
      string pTexto1 = "";
      // Walks the Base64 bytes from last to first and writes each one as its decimal value
      // followed by "&". For "A": UTF-8 byte 65 gives Base64 "QQ==", which is bytes 81,81,61,61,
      // so the text before padding is "61&61&81&81&".
      for (int index = chars.Length; index > 0; --index)
        pTexto1 = pTexto1 + chars[index - 1].ToString() + "&";
      return EncheLinguica(pTexto1);
    }

    public static string EncheLinguica(string pTexto) {
      // The fixed seed makes the padding repeat, so two inputs of the same length get identical
      // filler.
      var random = new Random(10);
      // Appends numbers from 10 to 998, each followed by "#", until the length reaches 200. The
      // last append can overshoot to at most 203 characters, and input that is already 200
      // characters or longer comes back unchanged.
      while (pTexto.Length < 200)
        pTexto = pTexto + random.Next(10, 999).ToString() + "#";
      return pTexto;
    }
  }
}
