/*
 * Command-line generator that turns a table in an XML design document into C# source text and
 * writes it to the output folder. Main first sorts the arguments: a Name=value whose Name is a
 * known setting updates the saved settings, and everything else is a positional value. It then
 * needs a command (Table, Entity or Dao) plus two more values. Only then does it save the
 * settings, load the design file, pass everything to CodeBuilder, and write the chosen builder's
 * text as ClassName.cs in UTF-8.
 */
using System;
using System.Collections.Generic;
using CodeBuilder.Properties;
using System.IO;
using System.Text;
using System.Xml;

namespace CodeBuilder {
    /// <summary>
    /// 代码生成器的入口
    /// </summary>
    public class Program {
        private const string Usage = "用法：mono CodeBuilder.exe [Name=value ...] Table|Entity|Dao TableName ClassName [Description]";

        public static int Main(string[] args) {
            List<string> arguments = new List<string>();
            foreach (string argument in args) {
                //Name=value 为设置，其余为参数
                int index = argument.IndexOf('=');
                // index > 0 treats a value that starts with '=' as positional. A name that is not
                // a setting, such as "Foo=1", is also kept as positional, so if given first it
                // becomes arguments[0] and fails the command check below.
                if (index > 0 && Settings.Default.Properties[argument.Substring(0, index)] != null) {
                    Settings.Default[argument.Substring(0, index)] = argument.Substring(index + 1);
                }
                else {
                    arguments.Add(argument);
                }
            }

            // With only "Entity BaseUser", two positional values remain, so the usage text is
            // printed and 1 returned before any setting is saved.
            if (arguments.Count < 3 || Array.IndexOf(new string[] { "Table", "Entity", "Dao" }, arguments[0]) < 0) {
                Console.WriteLine(Usage);
                return 1;
            }

            //保存设置，以后运行时不必再给
            Settings.Default.Save();

            XmlDocument myXmlDocument = new XmlDocument();
            myXmlDocument.Load(Settings.Default.Design);
            // The description is the optional fourth positional value; any values after it are
            // ignored.
            string description = arguments.Count > 3 ? arguments[3] : string.Empty;
            // The constructor receives the class name (arguments[2]) before the table name
            // (arguments[1]), the reverse of the order in the usage text.
            CodeBuilder codeBuilder = new CodeBuilder(myXmlDocument,
                                                      Settings.Default.Company,
                                                      Settings.Default.Project,
                                                      Settings.Default.Author,
                                                      Settings.Default.YearCreated,
                                                      DateTime.Now.ToString("yyyy-MM-dd"),
                                                      arguments[2],
                                                      arguments[1],
                                                      description);

            string codeText;
            if (arguments[0].Equals("Table")) {
                codeText = codeBuilder.BuilderTable();
            }
            else if (arguments[0].Equals("Entity")) {
                codeText = codeBuilder.BuilderEntity();
            }
            else {
                // The command was checked against the three names above, so the only case left
                // here is Dao.
                codeText = codeBuilder.BuilderDao();
            }

            //写入 Output 目录
            Directory.CreateDirectory(Settings.Default.Output);
            // The file is named after the class, so "Dao BaseUser BaseUserDao" writes
            // BaseUserDao.cs into the Output folder.
            string fileName = Path.Combine(Settings.Default.Output, arguments[2] + ".cs");
            File.WriteAllText(fileName, codeText, Encoding.UTF8);
            Console.WriteLine(fileName);
            return 0;
        }
    }
}
