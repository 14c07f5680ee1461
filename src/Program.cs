/*
 * Copies each CSV file in the working directory to a UTF-8 file with "_F" added to its name,
 * putting a space between two double quotes that follow a digit or ¾; files are processed in
 * parallel.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NormalizaBatch
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                Console.WriteLine("Working...");

                // This registration lets GetEncoding(1252) below work; without it that call
                // throws.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                var files = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.csv");

                Parallel.ForEach(files, f => {
                    // Read as UTF-8 (or by its byte order mark), else as Windows-1252.
                    string s;
                    try { s = File.ReadAllText(f, new UTF8Encoding(false, true)); }
                    catch (DecoderFallbackException) { s = File.ReadAllText(f, Encoding.GetEncoding(1252)); }
                    var mc = Regex.Matches(s, "(\\d|¾)\"\"");
                    foreach (Match m in mc)
                    {
                        // For example 5"" becomes 5" "; a repeated match value finds nothing later
                        // because Replace already changed every copy.
                        s = s.Replace(m.Value, m.Value.Replace("\"\"","\" \""));
                    }
                    // For example, data.csv is written as data_F.csv in the same folder.
                    File.WriteAllText(Path.Combine(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f)+"_F"+ Path.GetExtension(f)), s, Encoding.UTF8);
                });
                Console.WriteLine("Job done!");
                Console.ReadKey();
            }
            catch (Exception x)
            {
                // A failure in any file arrives here wrapped in an AggregateException.
                Console.WriteLine(x.Message);
                Console.ReadKey();
            }
        }
    }
}
