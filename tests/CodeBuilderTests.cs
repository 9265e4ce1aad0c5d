/*
 * Exercises the code generator both in process and as a separate mono process. One test builds
 * table, entity and data-access source from the bundled Demo.pdm model through a single
 * CodeBuilder instance. The others launch the built assembly through Run, with HOME pointed at a
 * per-instance temp folder, so settings saved by one run are read back by the next. The assembly
 * attribute makes every test class here run one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests {
    // 代码生成器：三种代码和程序入口
    public class CodeBuilderTests : IDisposable {
        /// <summary>
        /// Resolved next to the test binaries, so Demo.pdm must be copied into the Data folder of
        /// the build output.
        /// </summary>
        private static string DemoModel = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Demo.pdm");

        //保存设置用的 HOME
        private string home = Path.Combine(Path.GetTempPath(), "CodeBuilderTests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so each test
        /// removes only its own HOME folder; the check covers tests that never created it.
        /// </summary>
        public void Dispose() {
            if (Directory.Exists(this.home)) {
                Directory.Delete(this.home, true);
            }
        }

        [Fact]
        public void BuildersWriteTableEntityAndDaoFromTheModel() {
            XmlDocument myXmlDocument = new XmlDocument();
            myXmlDocument.Load(DemoModel);
            CodeBuilder.CodeBuilder codeBuilder = new CodeBuilder.CodeBuilder(myXmlDocument, "Demo", "Demo", "demo", "2026", "2026-12-13", "BaseUser", "BaseUser", "用户");

            string table = codeBuilder.BuilderTable();
            Assert.Contains("namespace Demo.Domain", table);
            Assert.DoesNotContain("using System.Data;", table);
            Assert.Contains(" public static String TableName = \"BaseUser\"; // 用户", table);
            Assert.Contains(" public static String Field_UserName = \"UserName\"; // 用户名", table);

            //同一实例的第二次调用不重复第一次的输出
            string entity = codeBuilder.BuilderEntity();
            // Equal positions mean the header occurs at most once (both are -1 if it is absent),
            // so text left over from BuilderTable would push LastIndexOf further along.
            Assert.Equal(entity.IndexOf("All Rights Reserved"), entity.LastIndexOf("All Rights Reserved"));
            Assert.DoesNotContain("Field_UserName = ", entity);
            Assert.Contains("using System.Data;", entity);
            Assert.Contains("namespace Demo.Domain", entity);
            Assert.Contains("private string id = null;", entity);
            Assert.Contains("private string userName = null;", entity);
            Assert.Contains(" this.UserName = BaseBusinessLogic.Instance.ConvertToString(myDataRow[BaseUserTable.Field_UserName]);", entity);

            string dao = codeBuilder.BuilderDao();
            Assert.Contains("namespace Demo.Persistence", dao);
            Assert.Contains(" public class BaseUser" + Environment.NewLine + " : BaseDao, IBaseDao {", dao);
            // Limits the checks to the text from SetEntity onward; if that method is absent,
            // IndexOf gives -1 and Substring throws, failing the test.
            string setEntity = dao.Substring(dao.IndexOf("private void SetEntity("));
            Assert.Contains("mySQLBuilder.SetValue(BaseUserTable.Field_UserName, myBaseUserEntity.UserName);", setEntity);
            Assert.Contains("mySQLBuilder.SetValue(BaseUserTable.Field_RealName, myBaseUserEntity.RealName);", setEntity);
            // The trailing comma in "Field_ID," keeps longer field names that start the same way
            // from matching.
            foreach (string column in new string[] { "ID", "CreateDate", "CreateUserID", "ModifyUserID", "ModifyDate" }) {
                Assert.DoesNotContain("Field_" + column + ",", setEntity);
            }
        }

        [Fact]
        public void ProgramSavesSettingsForLaterRuns() {
            string output = Path.Combine(this.home, "Output");
            // First run: key=value pairs give the settings, then the kind and three names; stdout
            // must list the written file's path.
            string first = this.Run(0, "Company=Demo", "Project=Demo", "Author=demo", "YearCreated=2026", "Design=" + DemoModel, "Output=" + output, "Table", "BaseUser", "BaseUserTable", "Users");
            Assert.Contains(Path.Combine(output, "BaseUserTable.cs"), first);
            // No settings are passed, so the company, design file and output folder can only come
            // from what the first run saved under the same HOME.
            this.Run(0, "Entity", "BaseOrganize", "BaseOrganize");

            Assert.Contains(" public static String Field_UserName = \"UserName\"; // 用户名", File.ReadAllText(Path.Combine(output, "BaseUserTable.cs")));
            string entity = File.ReadAllText(Path.Combine(output, "BaseOrganize.cs"));
            Assert.Contains("// All Rights Reserved , Copyright (C) 2026 , Demo , Ltd .", entity);
            Assert.Contains("namespace Demo.Domain", entity);
            Assert.Contains(" this.FullName = BaseBusinessLogic.Instance.ConvertToString(myDataRow[BaseOrganizeTable.Field_FullName]);", entity);
        }

        [Fact]
        public void ProgramRejectsAnUnknownKind() {
            // Exit code 1 and the list of accepted kinds; HOME is never created, so a rejected run
            // saves nothing.
            Assert.Contains("Table|Entity|Dao", this.Run(1, "Model", "BaseUser", "BaseUser"));
            Assert.False(Directory.Exists(this.home));
        }

        //以 mono 运行 CodeBuilder.exe，返回输出
        private string Run(int exitCode, params string[] args) {
            // Each argument is wrapped in quotes, e.g. Table and BaseUser give "<assembly path>"
            // "Table" "BaseUser", so values with spaces stay one argument.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + typeof(CodeBuilder.CodeBuilder).Assembly.Location + "\" \"" + string.Join("\" \"", args) + "\"");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.EnvironmentVariables["HOME"] = this.home;
            using (Process process = Process.Start(startInfo)) {
                // Reading stdout to the end before waiting keeps a full pipe from blocking the
                // child while the test waits for it to exit.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(exitCode, process.ExitCode);
                return text;
            }
        }
    }
}
